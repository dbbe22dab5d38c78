#region Namespaces
using Infragistics;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using RenneBex.Business;
using RenneBex.Infrastructure;
using RenneBex.Modules.Activities.Menus;
using RenneBex.Services;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Dynamic;
using RenneBex.Infrastructure.Setting;
using System.Runtime.CompilerServices;
using MenuItem = System.Windows.Controls.MenuItem;
using Window = System.Windows.Window;
using Clipboard = System.Windows.Clipboard;
#endregion

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Levels 0–9 collapse or expand the task tree to that depth; 10, 11 and 12 each run their
        /// own routine instead, and any larger value does nothing.
        /// </summary>
        private async void ExpandLevel(int level)
        {
            try
            {
                var project = ActivityGanttChartDataGrid.Project;
                var expandedTasks = new List<ProjectTask>();
                var collapsedTasks = new List<ProjectTask>();
                if (level < 10)
                {
                    StateManager.IsBusy = true;
                    // The tree walk runs off the UI thread and only fills the two lists;
                    // IsExpanded is set afterwards on the dispatcher, so the chart is not touched
                    // from the worker thread.
                    await Task.Run(() =>
                    {
                        var tasks = project.RootTask.Tasks;
                        CollapseToLevel(tasks, level, expandedTasks, collapsedTasks);
                    });
                    // The short delay lets the busy indicator render before the dispatcher work
                    // below ties up the UI thread.
                    await Task.Delay(50);
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Collapsed tasks are set before expanded ones, so a task placed in both
                        // lists ends up expanded.
                        foreach (var item in collapsedTasks)
                        {
                            item.IsExpanded = false;
                        }

                        foreach (var item in expandedTasks)
                        {
                            item.IsExpanded = true;
                        }
                    }));
                    // IsBusy is cleared here and in the catch block, so a failure in the walk or
                    // in the dispatcher work does not leave the screen stuck busy.
                    StateManager.IsBusy = false;
                }
                else
                {
                    switch (level)
                    {
                        case 10:
                            StateManager.IsBusy = true;
                            // The levels 10 and 11 wait 20 ms and level 12 waits 100 ms before
                            // running on the dispatcher, giving the busy indicator time to show.
                            await Task.Delay(20);
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                ShowHideSubTasks(true);
                            }));
                            StateManager.IsBusy = false;
                            break;
                        case 11:
                            StateManager.IsBusy = true;
                            await Task.Delay(20);
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                ShowHideSubTasks(false);
                            }));
                            StateManager.IsBusy = false;
                            break;
                        case 12:
                            StateManager.IsBusy = true;
                            await Task.Delay(100);
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                ShowAllSubtasks(ActivityGanttChartDataGrid.Project.RootTask);
                            }));
                            StateManager.IsBusy = false;
                            break;
                    }
                }



            }
            catch (Exception ex)
            {
                // async void has no caller to observe an exception, so it is logged here and the
                // busy flag reset.
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                StateManager.IsBusy = false;
            }
        }

#if OTHER_VERSION // other version (rowFiltersCollection, _viewModel exist nowhere); called nowhere
        /// <summary>
        /// Builds a map of field name to operator to values from the grid's row filters, saves it
        /// and rebuilds the Gantt chart from it.
        /// </summary>
        private void ApplyRowFilters()
        {
            Dictionary<string, Dictionary<string, List<string>>> filter = new Dictionary<string, Dictionary<string, List<string>>>();
            // A null filter collection is treated as empty, which saves an empty map.
            foreach (IRecordFilter rowFilterItem in rowFiltersCollection ?? new IRecordFilter[] { })
            {
                var operatorValuePair = new Dictionary<string, List<string>>();
                var filterValue = new List<string>();
                // Every filter is assumed to be a RowsFilter holding ComparisonConditions; other
                // types throw on the cast.
                var conditions = ((RowsFilter)rowFilterItem).Conditions.ToArray();

                if (conditions.Length > 0)
                {
                    // Only the first condition's operator decides the branch: InOperand takes that
                    // condition's value list, NotEquals takes one value from each condition. Any
                    // other operator stores the field with no operator entry.
                    if (((ComparisonCondition)conditions[0]).Operator == ComparisonOperator.InOperand)
                    {
                        var ls = new List<object>();
                        var arr = ((ComparisonCondition)conditions[0]).FilterValue.Cast<object>().Select(x =>
                        {
                            // Null items stay null here and become empty strings below, so a blank
                            // value keeps its place in the saved list.
                            if (x != null)
                                return x.ToString();
                            return x;
                        }).ToArray();
                        ls.AddRange(arr);
                        if (ls != null)
                        {

                            foreach (var item in ls)
                            {
                                if (item != null)
                                {
                                    filterValue.Add(item.ToString());
                                }
                                else
                                {
                                    filterValue.Add(string.Empty);
                                }
                            }
                            operatorValuePair.Add(ComparisonOperator.InOperand.ToString(), filterValue);
                        }

                    }
                    else if (((ComparisonCondition)conditions[0]).Operator == ComparisonOperator.NotEquals)
                    {
                        foreach (var item in conditions)
                        {
                            var value = ((ComparisonCondition)item).FilterValue;
                            if (value != null)
                            {
                                filterValue.Add(value.ToString());
                            }
                            else
                            {
                                filterValue.Add(string.Empty);
                            }
                        }
                        operatorValuePair.Add(ComparisonOperator.NotEquals.ToString(), filterValue);
                    }
                    // When the same field name appears twice, only the first filter for it is
                    // kept.
                    var existingKeyvalue = filter.Where(ee => ee.Key == rowFilterItem.FieldName).FirstOrDefault();
                    if (existingKeyvalue.Key == null)
                    {
                        filter.Add(rowFilterItem.FieldName, operatorValuePair);
                    }
                }
            }
            _viewModel.SaveActivityFilter(filter);
            var activityFilter = _viewModel.GetActivityFilter();
            // A filter that is empty or holds only "Id" shows every bar again before the chart is
            // rebuilt.
            if (activityFilter == null || activityFilter.Count == 0 || (activityFilter.Count == 1 && activityFilter.ContainsKey("Id")))
            {
                ResetBarVisibility(_viewModel.Project.RootTask);
            }
            CreateNewGanttFromFilterSetting();
        }
#endif

#if OTHER_VERSION // other version (ie exists nowhere); called nowhere, GroupByEvent goes to GroupByFunction
        /// <summary>
        /// Clears the Gantt data and applies the new grouping. GroupByFunction is async void and is
        /// not awaited, so ie() can run before the grouped columns are added.
        /// </summary>
        private async void ChangeGroupColumn(List<GroupByColumnModel> groupByModel)
        {
            ClearActivityGanttData(true);
            GroupByFunction(groupByModel);
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                ie();
            }));
        }
#endif

        private async void GroupByFunction(List<GroupByColumnModel> groupByModelList)
        {
            //Group By
            StateManager.IsBusy = true;
            // A null list leaves the grid's current grouping as it is, but the grid is still
            // published below.
            if (groupByModelList != null)
            {
                var it = this.dataGrid.GroupBySettings.GroupByColumns;
                // Grouping is replaced, not merged: existing group-by columns are cleared first.
                it.Clear();
                var columnList = new List<string>();
                await Task.Run(() =>
                {
                    foreach (var item in groupByModelList)
                    {
                        string groupByColumn, groupByColumnKey;
                        if (!string.IsNullOrEmpty(item.GroupBy))
                        {
                            // Maps the display name to its column setting key; an unknown name
                            // gives a null key, which makes the ContainsKey below throw.
                            groupByColumn = ActivityGanttColumnParameters.columnSettingLookup.Where(key => key.Value.Name == item.GroupBy).FirstOrDefault().Key;
                            groupByColumnKey = GetColumnKeyFromHeader(groupByColumn);
                            if (Interval.intervalLookUp.ContainsKey(groupByColumn))
                            {
                                var dictIntervalLookup = Interval.intervalLookUp[groupByColumn];
                                // For columns that have intervals, a known interval name swaps in
                                // the key of the interval column; otherwise the plain column key
                                // is used.
                                if (!string.IsNullOrEmpty(item.GroupbyInterval) && dictIntervalLookup.ContainsKey(item.GroupbyInterval))
                                {
                                    groupByColumnKey = dictIntervalLookup[item.GroupbyInterval];

                                }
                            }
                            columnList.Add(groupByColumnKey);
                        }
                    }
                }).ContinueWith(t =>
                {
                    Column c;
                    foreach (string columnName in columnList)
                    {
                        // A key that is not among the grid columns gives null, which is then added
                        // as it is.
                        c = this.dataGrid.Columns[columnName] as Column;
                        it.Add(c);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            // This publish runs before the continuation has added the columns, so subscribers may
            // see the grid before the new grouping is in place.
            this._eventAggregator.GetEvent<SetGroupByDataToGanttEvent>().Publish(dataGrid);
        }

        /// <summary>
        /// Same mapping as GroupByFunction, but it adds to the existing group-by columns without
        /// clearing them first, and it does not reset IsBusy.
        /// </summary>
        private async void ActivitiesView_SetGroupByDataSet(List<GroupBySettingViewModel.GroupByData> groupBydeleteRecordList)
        {
            StateManager.IsBusy = true;
            var columnList = new List<string>();
            await Task.Run(() =>
            {
                foreach (var item in groupBydeleteRecordList)
                {
                    string groupByColumn, groupByColumnKey;
                    if (!string.IsNullOrEmpty(item.SelectedGroupBy))
                    {
                        groupByColumn = ActivityGanttColumnParameters.columnSettingLookup.Where(key => key.Value.Name == item.SelectedGroupBy).FirstOrDefault().Key;
                        groupByColumnKey = GetColumnKeyFromHeader(groupByColumn);
                        if (Interval.intervalLookUp.ContainsKey(groupByColumn))
                        {
                            var dictIntervalLookup = Interval.intervalLookUp[groupByColumn];
                            if (!string.IsNullOrEmpty(item.SelectedGroupInterval) && dictIntervalLookup.ContainsKey(item.SelectedGroupInterval))
                            {
                                groupByColumnKey = dictIntervalLookup[item.SelectedGroupInterval];
                            }
                        }
                        columnList.Add(groupByColumnKey);
                    }
                }
            }).ContinueWith(t =>
            {
                Column c;
                foreach (string columnName in columnList)
                {
                    c = this.dataGrid.Columns[columnName] as Column;
                    this.dataGrid.GroupBySettings.GroupByColumns.Add(c);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            // As in GroupByFunction, this publish is not ordered after the column additions.
            this._eventAggregator.GetEvent<SetGroupByDataToGanttEvent>().Publish(dataGrid);
        }
    }
}
