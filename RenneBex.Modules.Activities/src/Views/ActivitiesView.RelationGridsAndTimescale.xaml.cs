using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Microsoft.Win32;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        #region Driving Calculation Region
        /// <summary>
        /// Sets Driving on the successor and also returns it. Driving starts as No, so a relation
        /// type outside FS, SS, FF and SF, or a missing activity date, leaves it No. The lag is
        /// divided by 8 to get the number of weekdays to step from the activity date, then that
        /// date is compared with the successor's date.
        /// </summary>
        private string CalculateSuccessorDriving(PredecessorSuccessorModel successor, ProjectTask activity)
        {
            successor.Driving = FlagValue.N.ToString();
            // Convert.ToDateTime turns a null value into DateTime.MinValue, so each branch below
            // checks the activity's raw date before it uses the converted one.
            var activity_Early_Start = Convert.ToDateTime(activity.EarlyStartDate);
            var activity_Early_Finish = Convert.ToDateTime(activity.EarlyFinishDate);
            var successor_Early_Finish = Convert.ToDateTime(successor.Early_Finish);
            var successor_Early_Start = Convert.ToDateTime(successor.Early_Start);
            if (successor.Relations == RelationType.FS.ToString())
            {
                if (activity.EarlyFinishDate != null)
                {
                    var resultDateFS = activity_Early_Finish;
                    // Finish-to-start adds one weekday on top of the lag. For example, Lag 16
                    // gives 16 / 8 + 1 = 3 weekdays after the activity's early finish.
                    var calulatedaysFS = (successor.Lag / 8) + 1;
                    resultDateFS = GetWeekdaysCalculation(resultDateFS, calulatedaysFS);
                    // Comparing short date strings matches on the calendar day and ignores the
                    // time of day. A later calculated date also counts as driving, so the rule is
                    // "on or after the successor's early start".
                    if (resultDateFS.ToShortDateString() == successor_Early_Start.ToShortDateString())
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                    else if (resultDateFS > successor_Early_Start)
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                }
            }
            else if (successor.Relations == RelationType.SS.ToString())
            {
                if (activity.EarlyStartDate != null)
                {
                    var resultDateSS = activity_Early_Start;
                    // Start-to-start uses the lag alone. With Lag 0 the loop in
                    // GetWeekdaysCalculation does not run, and only its Friday-to-Monday shift can
                    // move the date.
                    var calulatedaysSS = (successor.Lag / 8);
                    resultDateSS = GetWeekdaysCalculation(resultDateSS, calulatedaysSS);
                    if (resultDateSS.ToShortDateString() == successor_Early_Start.ToShortDateString())
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                    else if (resultDateSS > successor_Early_Start)
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                }
            }
            else if (successor.Relations == RelationType.FF.ToString())
            {
                if (activity.EarlyFinishDate != null)
                {
                    var resultDateFF = activity_Early_Finish;
                    var calulatedaysFF = (successor.Lag / 8);
                    resultDateFF = GetWeekdaysCalculation(resultDateFF, calulatedaysFF);
                    // For finish relations the test is reversed: the relation drives when the
                    // calculated date is on or before the successor's early finish.
                    if (resultDateFF.ToShortDateString() == successor_Early_Finish.ToShortDateString())
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                    else if (resultDateFF < successor_Early_Finish)
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                }
            }
            else if (successor.Relations == RelationType.SF.ToString())
            {
                if (activity.EarlyStartDate != null)
                {
                    var resultDateSF = activity_Early_Start;
                    // Start-to-finish subtracts one weekday. With Lag 0 the count is -1, so no
                    // weekday stepping happens.
                    var calulatedaysSF = (successor.Lag / 8) - 1;
                    resultDateSF = GetWeekdaysCalculation(resultDateSF, calulatedaysSF);
                    if (resultDateSF.ToShortDateString() == successor_Early_Finish.ToShortDateString())
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                    else if (resultDateSF < successor_Early_Finish)
                    {
                        successor.Driving = FlagValue.Y.ToString();
                    }
                }
            }

            return successor.Driving;
        }

        /// <summary>
        /// Recalculates Driving only when the list holds more than one successor. A single
        /// successor keeps the Driving value it came with. The second loop runs for any list size.
        /// </summary>
        private void CalculateDrivingSuccessorforMPP(ProjectTask task, List<PredecessorSuccessorModel> successorList)
        {
            if (successorList.Count > 1)
            {
                foreach (PredecessorSuccessorModel successor in successorList)
                {
                    successor.Driving = CalculateSuccessorDriving(successor, task);
                }
            }
            foreach (PredecessorSuccessorModel success in successorList)
            {
                // A successor marked critical that does not end up driving loses both flags.
                // Critical is therefore only kept on driving relations.
                if (success.Critical == Business.Projects.FlagValue.Y.ToString() && success.Driving != Business.Projects.FlagValue.Y.ToString())
                {
                    success.Driving = Business.Projects.FlagValue.N.ToString();
                    success.Critical = Business.Projects.FlagValue.N.ToString();
                }
            }
        }
        /// <summary>
        /// Get Weekday Calculation.
        /// </summary>
        /// <param name="resultDate">Original Date</param>
        /// <param name="calulatedays">Number of days</param>
        /// <returns>Date</returns>
        private static DateTime GetWeekdaysCalculation(DateTime resultDate, double calulatedays)
        {
            for (int i = 1; i <= calulatedays; i++)
            {
                resultDate = resultDate.AddDays(1);
                if (resultDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    resultDate = resultDate.AddDays(2);
                }
                else if (resultDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    resultDate = resultDate.AddDays(1);
                }
            }
            // A result that falls on Friday, whether or not the loop ran, is pushed to the
            // following Monday. For example, Wednesday plus 2 ends on Friday and is returned as
            // Monday.
            if (resultDate.DayOfWeek == DayOfWeek.Friday)
            {
                resultDate = resultDate.AddDays(3);
            }
            return resultDate;
        }

        /// <summary>
        /// Copies a relation row that belongs to another project into model field by field. Only
        /// Project_ID is changed on the way.
        /// </summary>
        private static void GetPredSuccessorModelForOtherProject(PredecessorSuccessorModel model, PredecessorSuccessorModel predOtherProject)
        {
            model.Activity_ID = predOtherProject.Activity_ID;
            model.Activity_Name = predOtherProject.Activity_Name;
            model.Activity_Status = predOtherProject.Activity_Status;
            model.Critical = predOtherProject.Critical;
            model.Early_Finish = predOtherProject.Early_Finish;
            model.Early_Start = predOtherProject.Early_Start;
            model.Finish = predOtherProject.Finish;
            model.Free_Float = predOtherProject.Free_Float;
            model.Late_Finish = predOtherProject.Late_Finish;
            model.Late_Start = predOtherProject.Late_Start;
            // Keeps only the text before the first dot. A value with no dot is kept whole.
            model.Project_ID = predOtherProject.Project_ID.Split('.').First();
            model.Remaining_Duration = predOtherProject.Remaining_Duration;
            model.Resource_Name = predOtherProject.Resource_Name;
            model.Start = predOtherProject.Start;
            model.Total_Float = predOtherProject.Total_Float;
            model.WBS_Name = predOtherProject.WBS_Name;
        }

        /// <summary>
        /// Fills a relation row from a task in the loaded Gantt project. Activity_ID takes the
        /// task's ProjectID, and that is the key SetActivityGanttActiveRow later matches on.
        /// </summary>
        private static void GetPredSuccessorModel(PredecessorSuccessorModel model, ProjectTask predTask)
        {
            model.Activity_ID = predTask.ProjectID;
            model.Activity_Name = predTask.TaskName;
            model.Activity_Status = predTask.ActivityStatus;
            model.Critical = predTask.Critical;
            model.Early_Finish = predTask.EarlyFinishDate;
            model.Early_Start = predTask.EarlyStartDate;
            model.Finish = predTask.Finish;
            string value = "0";
            // The number is turned into text and the separator is swapped to the one the current
            // culture expects, so Convert.ToDecimal reads it back under that culture. Other
            // cultures pass the text through unchanged. The same pattern repeats for remaining
            // duration and total float.
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                value = predTask.FreeFloat.ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                value = predTask.FreeFloat.ToString().Replace('.', ',');
            }
            else
            {
                value = predTask.FreeFloat.ToString();
            }
            model.Free_Float = Convert.ToDecimal(value);
            model.Late_Finish = predTask.LateFinish;
            model.Late_Start = predTask.LateStart;
            // Project_ID is the first segment of the task's WBS code, taken from the text before
            // the first dot.
            model.Project_ID = predTask.WBSCode.Split('.').First();
            string durationvalue = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                durationvalue = predTask.ProjRemainingDuration.ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                durationvalue = predTask.ProjRemainingDuration.ToString().Replace('.', ',');
            }
            else
            {
                durationvalue = predTask.ProjRemainingDuration.ToString();
            }
            model.Remaining_Duration = Convert.ToDouble(durationvalue);
            model.Resource_Name = predTask.PrimaryResourceName;
            model.Start = predTask.Start;
            string totalFloat = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" || CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                totalFloat = predTask.TotalFloat.ToString().Replace(',', '.');
            }
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                totalFloat = predTask.TotalFloat.ToString().Replace('.', ',');
            }
            else
            {
                totalFloat = predTask.TotalFloat.ToString();
            }
            model.Total_Float = Convert.ToDecimal(totalFloat);
            model.WBS_Name = predTask.WBSName;
        }
        #endregion
        #region DataGridPredecessors Events

        private void PredecessorsJump_button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button is disabled first and only re-enabled when the predecessor grid has
            // settings and at least one row. Each click therefore refreshes its enabled state.
            PredecessorsJump_button.IsEnabled = false;
            if (predeseccorColumnsVisibilityList.Count > 0 && DataGridPredecessors.DataSource != null)
            {
                if ((DataGridPredecessors.DataSource as List<PredecessorSuccessorModel>).Count > 0)
                {
                    PredecessorsJump_button.IsEnabled = true;
                    if (DataGridPredecessors.ActiveRecord != null)
                    {
                        var predecessorsDataItem = (DataGridPredecessors.ActiveRecord as DataRecord).DataItem as PredecessorSuccessorModel;
                        if (predecessorsDataItem != null)
                        {
                            SetActivityGanttActiveRow(predecessorsDataItem, ActivityGanttChartDataGrid.Project.RootTask.Tasks);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search of the Gantt task tree for the task whose ProjectID equals the row's
        /// Activity_ID. The break only leaves the current level, so sibling branches of the caller
        /// can still be visited. Any exception stops the search silently.
        /// </summary>
        private void SetActivityGanttActiveRow(PredecessorSuccessorModel predecessorsDataItem, IList<ProjectTask> taskList)
        {
            try
            {
                ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
                foreach (ProjectTask task in taskList)
                {
                    if (task.ProjectID == predecessorsDataItem.Activity_ID)
                    {
                        // Sets the Gantt's active row first. The table row index is then looked up
                        // separately, because selection is applied on the inner ProjectTableGrid.
                        ActivityGanttChartDataGrid.ActiveRow = new GanttGridRow(task);

                        int activeRowIndex = -1;
                        var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;

                        foreach (var row in projectTableGrid.Rows)
                        {
                            if (row.Data == task)
                            {
                                activeRowIndex = row.Index;
                                break;
                            }
                        }
                        // Rows that the table grid does not list, for example when filtered out,
                        // leave the index at -1. In that case only ActiveRow is changed, and the
                        // detail grids are not repopulated.
                        if (activeRowIndex != -1)
                        {
                            projectTableGrid.ActiveItem = projectTableGrid.Rows[activeRowIndex].Data;
                            projectTableGrid.SelectionSettings.SelectedRows.Add(projectTableGrid.Rows[activeRowIndex]);
                            projectTableGrid.Rows[activeRowIndex].IsSelected = true;
                            ScrollToXamganttTimescale();
                            // Refreshes the predecessor, successor and resource grids for the task
                            // that was jumped to.
                            this.PopulatePredSuccessorResourceGrid(viewModel, new GanttGridRow(task));
                            break;
                        }
                    }
                    else
                    {
                        // Only tasks that do not match are searched into, so children of a
                        // matching task are not examined.
                        SetActivityGanttActiveRow(predecessorsDataItem, task.Tasks);
                    }
                }
            }
            catch (Exception ex) { }
        }
        private void SuccessorsJump_button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SuccessorsJump_button.IsEnabled = false;
            if (successorColumnsVisibilityList.Count > 0 && DataGridSuccessors.DataSource != null)
            {
                if ((DataGridSuccessors.DataSource as List<PredecessorSuccessorModel>).Count > 0)
                {
                    SuccessorsJump_button.IsEnabled = true;
                    if (DataGridSuccessors.ActiveRecord != null)
                    {
                        var successorsDataItem = (DataGridSuccessors.ActiveRecord as DataRecord).DataItem as PredecessorSuccessorModel;
                        if (successorsDataItem != null)
                        {
                            SetActivityGanttActiveRow(successorsDataItem, ActivityGanttChartDataGrid.Project.RootTask.Tasks);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Double-click enables the jump button whenever the grid has settings and a data source,
        /// without the row-count check the button click makes.
        /// </summary>
        private void DataGridPredecessors_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (predeseccorColumnsVisibilityList.Count > 0 && DataGridPredecessors.DataSource != null)
            {
                {
                    PredecessorsJump_button.IsEnabled = true;
                    if (DataGridPredecessors.ActiveRecord != null)
                    {
                        var predecessorsDataItem = (DataGridPredecessors.ActiveRecord as DataRecord).DataItem as PredecessorSuccessorModel;
                        if (predecessorsDataItem != null)
                        {
                            SetActivityGanttActiveRow(predecessorsDataItem, ActivityGanttChartDataGrid.Project.RootTask.Tasks);
                        }
                    }
                }
            }
            else
            {
                PredecessorsJump_button.IsEnabled = false;
            }
        }

        private void DataGridSuccessors_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (successorColumnsVisibilityList.Count > 0 && DataGridSuccessors.DataSource != null)
            {
                SuccessorsJump_button.IsEnabled = true;
                if (DataGridSuccessors.ActiveRecord != null)
                {
                    var successorsDataItem = (DataGridSuccessors.ActiveRecord as DataRecord).DataItem as PredecessorSuccessorModel;
                    if (successorsDataItem != null)
                    {
                        SetActivityGanttActiveRow(successorsDataItem, ActivityGanttChartDataGrid.Project.RootTask.Tasks);
                    }
                }
            }
            else
            {
                SuccessorsJump_button.IsEnabled = false;
            }
        }

        #region PredecessorSuccessor Methods
        /// <summary>
        /// Maps a grid header text to its settings key through the header lookup table.
        /// </summary>
        private string GetPredecessorSuccessorKeyFromHeader(string headertext)
        {
            return PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key.Equals(headertext)).FirstOrDefault().Value;
        }
#if OTHER_VERSION // other version (FieldCell, DefaultColumnWidth exist nowhere): ApplyPredecessorColumnsVisibility in ActivitiesView.ColumnVisibilityAndTimescale does this job
        /// <summary>
        /// The short delay lets the grid generate its cell presenters before they are walked.
        /// Columns marked No are collapsed and their width reset to the default, so they come back
        /// at that width when shown again. Settings keys that are absent from the dictionary leave
        /// the column as it is.
        /// </summary>
        private async void SetDataGridPredecessorsColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            await Task.Delay(100);
            var gridRows = DataGridPredecessors.GetDescendantsByType<FrameworkElement>();
            foreach (var row in gridRows)
            {
                if (row.GetType() == typeof(CellValuePresenter))
                {
                    if ((row as CellValuePresenter).Tag != null)
                    {
                        var gridCell = (row as CellValuePresenter);
                        string headertext = (gridCell.Tag as FieldCell).Field.RawHeaderText;
                        string settingKey = GetPredecessorSuccessorKeyFromHeader(headertext);
                        if (columnsVisibilityList.ContainsKey(settingKey))
                        {
                            if (columnsVisibilityList[settingKey] == FlagValue.N.ToString())
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Collapsed;
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Width = PredecessorSuccessorHeaderMapping.DefaultColumnWidth;
                            }
                            else
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }
#endif

#if OTHER_VERSION // other version: ApplySuccessorColumnsVisibility in ActivitiesView.ColumnVisibilityAndTimescale does this job
        /// <summary>
        /// Same column visibility rule as the predecessor grid, applied to the successor grid.
        /// </summary>
        private async void SetDataGridSuccessorsColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            await Task.Delay(100);
            var gridRows = DataGridSuccessors.GetDescendantsByType<FrameworkElement>();
            foreach (var row in gridRows)
            {
                if (row.GetType() == typeof(CellValuePresenter))
                {
                    if ((row as CellValuePresenter).Tag != null)
                    {
                        var gridCell = (row as CellValuePresenter);
                        string headertext = (gridCell.Tag as FieldCell).Field.RawHeaderText;
                        string settingKey = GetPredecessorSuccessorKeyFromHeader(headertext);
                        if (columnsVisibilityList.ContainsKey(settingKey))
                        {
                            if (columnsVisibilityList[settingKey] == FlagValue.N.ToString())
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Collapsed;
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Width = PredecessorSuccessorHeaderMapping.DefaultColumnWidth;
                            }
                            else
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }
#endif
        #endregion

        #region Resource Method
        private string GetResourcesKeyFromHeader(string headertext)
        {
            return ResourcesHeaderMapping.columnHeaderLookup.Where(t => t.Key.Equals(headertext)).FirstOrDefault().Value;
        }

#if OTHER_VERSION // other version: ApplyResourceColumnsVisibility in ActivitiesView.ColumnVisibilityAndTimescale does this job
        /// <summary>
        /// Same column visibility rule, using the resource header mapping and default width.
        /// </summary>
        private async void SetDataGridResourcesColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            await Task.Delay(100);
            var gridRows = DataGridResources.GetDescendantsByType<FrameworkElement>();
            foreach (var row in gridRows)
            {
                if (row.GetType() == typeof(CellValuePresenter))
                {
                    if ((row as CellValuePresenter).Tag != null)
                    {
                        var gridCell = (row as CellValuePresenter);
                        string headertext = (gridCell.Tag as FieldCell).Field.RawHeaderText;
                        string settingKey = GetResourcesKeyFromHeader(headertext);
                        if (columnsVisibilityList.ContainsKey(settingKey))
                        {
                            if (columnsVisibilityList[settingKey] == FlagValue.N.ToString())
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Collapsed;
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Width = ResourcesHeaderMapping.DefaultColumnWidth;
                            }
                            else
                            {
                                ((gridCell.ParentRow as CellValuePresenter).ParentFieldLayoutItem as DataPresenterFieldLayoutItem).Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }
#endif
        #endregion

        #endregion

        #region Xamgantt Methods

        /// <summary>
        /// The table grid inside the Gantt is looked up through BeginInvoke, so the handlers are
        /// attached after the control's template has been built.
        /// </summary>
        private void ActivityGanttChartDataGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            IsActivityActiveCellChanged = true;

            this.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;
                if (projectTableGrid != null)
                {
#if OTHER_VERSION // grid_CellControlAttached is left out (other version)
                    projectTableGrid.CellControlAttached += grid_CellControlAttached;
#endif

                    projectTableGrid.ColumnDropped += Grid_ColumnDropped;
                }
            }));

            if (ActivityGanttChartDataGrid.Project != null)
            {
                // Group-by is offered only when the project has tasks. An empty or missing project
                // also turns off the table's filter UI.
                if (ActivityGanttChartDataGrid.Project.RootTask.Tasks.Count > 0)
                {
                    _eventAggregator.GetEvent<EnableGroupByRibbonItemEvent>().Publish(true);
                }
                else
                {
                    _eventAggregator.GetEvent<EnableGroupByRibbonItemEvent>().Publish(false);
                    var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;
                    if (projectTableGrid != null)
                    {
                        projectTableGrid.FilteringSettings.AllowFiltering = FilterUIType.None;
                    }
                }
            }
            else
            {
                _eventAggregator.GetEvent<EnableGroupByRibbonItemEvent>().Publish(false);
                var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;
                if (projectTableGrid != null)
                {
                    projectTableGrid.FilteringSettings.AllowFiltering = FilterUIType.None;
                }
            }
            // The license notice is shown at most once per view instance.
            if (!isLicenseChecked)
            {
                LicenseHelper.ShowActivityLicenseValidityToUser(_logger);
                isLicenseChecked = true;
            }
        }

#if OTHER_VERSION // other version (AppConstants, TotalActivitiesCount, ChartDate, CellBase.Field exist nowhere); attached nowhere else
        /// <summary>
        /// Runs for every cell control the table attaches. Each branch waits briefly so the view
        /// model and column are ready before they are changed.
        /// </summary>
        private async void grid_CellControlAttached(object sender, CellControlAttachedEventArgs e)
        {
            // The Total Activities header shows the count read from the view model at the moment
            // the cell is attached.
            if (e.CellControl.Cell?.Field?.RawHeaderText == AppConstants.TotalActivities)
            {
                await Task.Delay(100);
                ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
                e.CellControl.TextBlock.Text = "Total Activities: " + viewModel.TotalActivitiesCount;

            }
            else if (e.CellControl.Cell?.Field?.Name == "ActivityID")
            {
                await Task.Delay(100);
                ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
                var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;
                if (e.CellControl.Cell is ColumnCell)
                {
                    // The ActivityID column is pinned only while the view model has a chart date.
                    if (viewModel.ChartDate != null)
                    {
                        ((e.CellControl.Cell as ColumnCell).Column as Column).IsPinned = true;
                    }
                    else
                    {
                        ((e.CellControl.Cell as ColumnCell).Column as Column).IsPinned = false;
                    }
                    if (e.CellControl.Cell.Field.RawHeaderText != AppConstants.TotalActivities)
                    {
                        ((e.CellControl.Cell as ColumnCell).Column as Column).IsClickable = false;
                    }
                    ((e.CellControl.Cell as ColumnCell).Column as Column).MinWidth = 200;
                    (e.CellControl.Cell as ColumnCell).Column.AllowClipboardOperations = false;
                    // The filter settings are reapplied every time an ActivityID column cell
                    // attaches.
                    XamganttFilterSetting();
                    await Task.Delay(1000);
                }
            }
            else
            {
                await Task.Delay(100);
                if (e.CellControl.Cell is ColumnCell)
                {
                    (e.CellControl.Cell as ColumnCell).Column.AllowClipboardOperations = false;
                }
            }
        }
#endif

        /// <summary>
        /// Turns on the filter menu, hides its custom-filter button, and excludes the manual date,
        /// percent and manual duration columns. These columns are recognised by type name, so
        /// renaming those types would quietly make them filterable again. The column headers take
        /// the filter button of ActivityFilterHeaderCellStyle (the program's generic.shared.xaml),
        /// and the Id filter is rebuilt after each row filter; the handler is attached once, as
        /// this runs many times.
        /// </summary>
        private void XamganttFilterSetting()
        {
            var projectTableGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(Infragistics.Controls.Schedules.Primitives.ProjectTableGrid), false) as Infragistics.Controls.Schedules.Primitives.ProjectTableGrid;
            if (projectTableGrid != null)
            {
                projectTableGrid.FilteringSettings.AllowFiltering = FilterUIType.FilterMenu;
                projectTableGrid.FilteringSettings.FilterMenuCustomFilteringButtonVisibility = Visibility.Hidden;
                projectTableGrid.SetResourceReference(XamGrid.HeaderStyleProperty, "ActivityFilterHeaderCellStyle");
                projectTableGrid.RowFilterApplied -= ActivityGanttChartDataGrid_RowFilterApplied;
                projectTableGrid.RowFilterApplied += ActivityGanttChartDataGrid_RowFilterApplied;
                foreach (ColumnBase column in projectTableGrid.Columns)
                {
                    if (column.GetType().Name == "ManualDateTimeColumn" || column.GetType().Name == "PercentColumn" || column.GetType().Name == "ManualProjectDurationColumn")
                    {
                        ((Column)column).IsFilterable = false;
                    }
                }
            }
        }
        /// <summary>
        /// After filtering, the selected activity may no longer be visible, so the detail grids are
        /// cleared.
        /// </summary>
        private void ActivityXamGrid_Filtered(object sender, FilteredEventArgs e)
        {
            DataGridResources.DataSource = null;
            DataGridSuccessors.DataSource = null;
            DataGridPredecessors.DataSource = null;
        }

        /// <summary>
        /// Scrolls the chart to the current time through the Gantt command. Failures are logged and
        /// not rethrown.
        /// </summary>
        private void ScrollToXamganttTimescale()
        {
            try
            {
                GanttCommandSource commands = new GanttCommandSource();
                commands.Target = ActivityGanttChartDataGrid;
                GanttCommand cmd = new GanttCommand(GanttCommandId.ScrollToTaskStart);
                cmd.CommandSource = commands;
                cmd.Execute(null);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private void GoToXamganttTaskTimeScaleStart(string str)
        {
            ScrollToXamganttTimescale();
        }

        #endregion

        #region Xamgantt Timescale Method
        /// <summary>
        /// The three settings are applied by async void methods. Their delays, not this call order,
        /// decide when each one takes effect.
        /// </summary>
        private void SetGanttDisplayFormatSetting()
        {
            ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
            Dictionary<string, string> timeUnitTypeDictionary = viewModel.GetGanttDisplayFormatSetting(RenneBex.Infrastructure.Setting.Types.ActivityUnitType);
            Dictionary<string, string> displayFormatDictionary = viewModel.GetGanttDisplayFormatSetting(RenneBex.Infrastructure.Setting.Types.ActivityUnitDisplayFormat);
            Dictionary<string, string> dateFormatDictionary = viewModel.GetGanttDisplayFormatSetting(RenneBex.Infrastructure.Setting.Types.ActivityDateFormat);
            SetTimescaleBandUnits(timeUnitTypeDictionary);
            ChangeTimescaleBandDisplayFormat(displayFormatDictionary);
            ChangeGanttDateFormat(dateFormatDictionary);
        }

#if OTHER_VERSION // other version (AppConstants, GanttTimeRange*Unit exist nowhere): SetTimescaleBandUnits in ActivitiesView.ColumnVisibilityAndTimescale does this job
        /// <summary>
        /// Only the first entry in the dictionary is read. The minor unit is set before the major
        /// one, with a short pause between them. An unrecognised value leaves the timescale
        /// unchanged, but the chart still scrolls to the current time after 500 ms.
        /// </summary>
        private async void ChangeXamganttTimeUnitType(Dictionary<string, string> dictionary)
        {
            await Task.Delay(20);
            var ganttTimeUnitType = dictionary.FirstOrDefault();
            switch (ganttTimeUnitType.Value)
            {
                case "months":
                    ActivityGanttChartDataGrid.MinorTimescale = Enum.Parse(typeof(GanttTimeRangeMinorUnit), AppConstants.Minor_Timescale_Months) as System.Nullable<GanttTimeRangeMinorUnit>;
                    await Task.Delay(20);
                    ActivityGanttChartDataGrid.MajorTimescale = Enum.Parse(typeof(GanttTimeRangeMajorUnit), AppConstants.Major_Timescale_Month) as System.Nullable<GanttTimeRangeMajorUnit>;
                    break;
                case "weeks":
                    ActivityGanttChartDataGrid.MinorTimescale = Enum.Parse(typeof(GanttTimeRangeMinorUnit), AppConstants.Minor_Timescale_Weeks) as System.Nullable<GanttTimeRangeMinorUnit>;
                    await Task.Delay(20);
                    ActivityGanttChartDataGrid.MajorTimescale = Enum.Parse(typeof(GanttTimeRangeMajorUnit), AppConstants.Major_Timescale_Month) as System.Nullable<GanttTimeRangeMajorUnit>;
                    break;
                case "days":
                    ActivityGanttChartDataGrid.MinorTimescale = Enum.Parse(typeof(GanttTimeRangeMinorUnit), AppConstants.Minor_Timescale_Days) as System.Nullable<GanttTimeRangeMinorUnit>;
                    await Task.Delay(20);
                    ActivityGanttChartDataGrid.MajorTimescale = Enum.Parse(typeof(GanttTimeRangeMajorUnit), AppConstants.Major_Timescale_Month) as System.Nullable<GanttTimeRangeMajorUnit>;
                    break;
                case "shours":
                    ActivityGanttChartDataGrid.MinorTimescale = Enum.Parse(typeof(GanttTimeRangeMinorUnit), AppConstants.Minor_Timescale_30_Minues) as System.Nullable<GanttTimeRangeMinorUnit>;
                    await Task.Delay(20);
                    ActivityGanttChartDataGrid.MajorTimescale = Enum.Parse(typeof(GanttTimeRangeMajorUnit), AppConstants.Major_Timescale_Day) as System.Nullable<GanttTimeRangeMajorUnit>;
                    break;
            }
            await Task.Delay(500);
            GoToXamganttTaskTimeScaleStart(ganttTimeUnitType.Value);
        }
#endif

#if OTHER_VERSION // other version: ChangeTimescaleBandDisplayFormat in ActivitiesView.ColumnVisibilityAndTimescale does this job
        /// <summary>
        /// Only the first entry is used, and an unrecognised value leaves the compression style
        /// unchanged.
        /// </summary>
        private async void ChangeXamganttTimescaleDisplayFormat(Dictionary<string, string> dictionary)
        {
            await Task.Delay(20);
            var ganttTimescaleDisplayFormatType = dictionary.FirstOrDefault();

            switch (ganttTimescaleDisplayFormatType.Value)
            {
                case "shown_periods":
                    ActivityGanttChartDataGrid.CompressionStyle = Enum.Parse(typeof(GanttCompressionStyle), AppConstants.Gantt_Compression_Style_YPeriod) as System.Nullable<GanttCompressionStyle>;
                    break;

                case "work_periods":
                    ActivityGanttChartDataGrid.CompressionStyle = Enum.Parse(typeof(GanttCompressionStyle), AppConstants.Gantt_Compression_Style_Work) as System.Nullable<GanttCompressionStyle>;
                    break;

                case "scaled_nonworked":
                    ActivityGanttChartDataGrid.CompressionStyle = Enum.Parse(typeof(GanttCompressionStyle), AppConstants.Gantt_Compression_Style_NWork) as System.Nullable<GanttCompressionStyle>;
                    break;
            }
        }
#endif

#if OTHER_VERSION // other version (ModuleBasicSettingTypes exists nowhere): ChangeGanttDateFormat in ActivitiesView.ColumnVisibilityAndTimescale does this job
        private async void ChangeXamganttDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            await Task.Delay(20);
            // dateFormatValue is not reset between entries, so an unrecognised value reuses the
            // previous entry's format, or an empty string for the first entry.
            string dateFormatValue = string.Empty;
            foreach (var dict in dateFormatDictionary)
            {
                switch (dict.Value)
                {
                    case "mm/yyyy":
                        dateFormatValue = "MM/yyyy";
                        break;
                    case "mm/dd/yyyy":
                        dateFormatValue = "MM/dd/yyyy";
                        break;
                    case "dd/mm/yyyy":
                        dateFormatValue = "dd/MM/yyyy";
                        break;
                    case "dd-mm-yyyy":
                        dateFormatValue = "dd-MM-yyyy";
                        break;
                }
                try
                {
                    switch (dict.Key)
                    {
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonths:
                            ActivityGanttChartDataGrid.Settings.MinorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleMonths:
                            ActivityGanttChartDataGrid.Settings.MajorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonthsWeek:
                            ActivityGanttChartDataGrid.Settings.MinorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleWeek:
                            ActivityGanttChartDataGrid.Settings.MajorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleDays:
                            ActivityGanttChartDataGrid.Settings.MinorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleDays:
                            ActivityGanttChartDataGrid.Settings.MajorTimescale.DateFormat = dateFormatValue;
                            break;
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleHours:
                            // The minor hours timescale always uses a fixed day-and-time format,
                            // whatever the setting says.
                            ActivityGanttChartDataGrid.Settings.MinorTimescale.DateFormat = "dd-HH:mm";
                            break;
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleHours:
                            ActivityGanttChartDataGrid.Settings.MajorTimescale.DateFormat = dateFormatValue;
                            break;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }
#endif
#if OTHER_VERSION // other version: the kept copies are in ActivitiesView.DateFormats (ChangePredecessor/SuccessorGridDateFormat)
        /// <summary>
        /// One binding with the chosen string format is shared by the date cells of every record.
        /// It defaults to the MM_DD_YYYY format. The major hours key is not in the list below, so
        /// that key leaves the grid unchanged.
        /// </summary>
        public async void ChangePredecessorGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            await Task.Delay(20);
            System.Windows.Data.Binding dateBinding = new System.Windows.Data.Binding();
            dateBinding.StringFormat = Activities.Constants.AppConstants.MM_DD_YYYY_Format;
            foreach (var dict in dateFormatDictionary)
            {
                switch (dict.Value)
                {
                    case "mm/yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.MM_YYYY_Format;
                        break;
                    case "mm/dd/yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.MM_DD_YYYY_Format;
                        break;
                    case "dd/mm/yyyy":
                        dateBinding.StringFormat = "dd/MM/yyyy";
                        break;
                    case "dd-mm-yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.DD_MM_YYYY_Hyphen_Format;
                        break;
                }
                try
                {
                    switch (dict.Key)
                    {
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonths:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleMonths:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonthsWeek:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleWeek:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleDays:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleDays:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleHours:
                            // The date cells are addressed by position (2 to 7, 10 and 11), so the
                            // field order of the grid layout must keep the dates at these
                            // positions. Any exception is swallowed for that entry.
                            for (int rowItem = 0; rowItem < DataGridPredecessors.Records.Count; rowItem++)
                            {
                                if (DataGridPredecessors.Records[rowItem] is DataRecord)
                                {
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[2]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[3]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[4]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[5]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[6]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[7]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[10]) as CellBase).Binding = dateBinding;
                                    (((DataGridPredecessors.Records[rowItem] as DataRecord).Cells[11]) as CellBase).Binding = dateBinding;
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }
        /// <summary>
        /// Same date-format rule as the predecessor grid, applied to the successor grid with the
        /// same cell positions.
        /// </summary>
        public async void ChangeSuccessorGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            await Task.Delay(20);
            System.Windows.Data.Binding dateBinding = new System.Windows.Data.Binding();
            dateBinding.StringFormat = Activities.Constants.AppConstants.MM_DD_YYYY_Format;
            foreach (var dict in dateFormatDictionary)
            {
                switch (dict.Value)
                {
                    case "mm/yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.MM_YYYY_Format;
                        break;
                    case "mm/dd/yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.MM_DD_YYYY_Format;
                        break;
                    case "dd/mm/yyyy":
                        dateBinding.StringFormat = "dd/MM/yyyy";
                        break;
                    case "dd-mm-yyyy":
                        dateBinding.StringFormat = Activities.Constants.AppConstants.DD_MM_YYYY_Hyphen_Format;
                        break;
                }
                try
                {
                    switch (dict.Key)
                    {
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonths:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleMonths:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleMonthsWeek:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleWeek:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleDays:
                        case ModuleBasicSettingTypes.XamganttMajorTimescaleDays:
                        case ModuleBasicSettingTypes.XamganttMinorTimescaleHours:
                            for (int rowItem = 0; rowItem < DataGridSuccessors.Records.Count; rowItem++)
                            {
                                if (DataGridSuccessors.Records[rowItem] is DataRecord)
                                {
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[2]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[3]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[4]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[5]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[6]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[7]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[10]) as CellBase).Binding = dateBinding;
                                    (((DataGridSuccessors.Records[rowItem] as DataRecord).Cells[11]) as CellBase).Binding = dateBinding;
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }
#endif
        #endregion
    }
}
