/*
 * Rebuilds the row filters of the activity Gantt grid in two ways. When a row filter is applied,
 * the first handler drops the view-model id groups whose field now has a grid filter. It then
 * merges the ids held by the remaining groups and removes any Id filter, adding one In filter on
 * Id if ids remain. The second method takes a map of column key to operator name to value strings,
 * clears the embedded ProjectTableGrid's filters and builds new ones on background tasks. It adds
 * them back on the dispatcher and publishes ActivityFilteredEvent. Both convert values through
 * GetFilterValuesByDataType and log exceptions instead of rethrowing.
 */
using Infragistics;
using Infragistics.Controls.Schedules.Primitives;
using RenneBex.Infrastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Controls.Grids;
using Prism.Logging;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesView : ViewBase
    {
        private async void ActivityGanttChartDataGrid_RowFilterApplied(object sender, RowFilterAppliedEventArgs e)
        {
            try
            {
                // IsBusy is raised before any work and cleared on both the success and the
                // exception path.
                StateManager.IsBusy = true;

                // ToArray takes a snapshot, so the later Remove and Add on the live collection do
                // not change it; idFilter is the first filter whose FieldName is exactly "Id", or
                // null.
                var rowFiters = ((XamGrid)sender).FilteringSettings.RowFiltersCollection.ToArray();

                var idFilter = rowFiters.Where(t => t.FieldName.Equals("Id")).FirstOrDefault();

                var rowFiltersCollection = ((XamGrid)sender).FilteringSettings.RowFiltersCollection.ToArray();

                // If DataContext is not an ActivitiesViewModel, viewModel is null and the next
                // line throws, which the catch logs.
                var viewModel = this.DataContext as ActivitiesViewModel;

                // The snapshot count includes any Id filter; for example 2 filters against 3
                // dictionary entries passes, while 4 filters against 3 entries skips the rebuild
                // entirely.
                if (rowFiltersCollection.Count() <= viewModel.FieldIdDictionary.Count)
                {
                    if (idFilter != null)
                        ((XamGrid)sender).FilteringSettings.RowFiltersCollection.Remove(idFilter);

                    List<string> ids = new List<string>();

                    // Keys are gathered first and removed in the next loop, because removing from
                    // a Dictionary while enumerating it throws InvalidOperationException.
                    foreach (var item in viewModel.FieldIdDictionary)
                    {
                        if (rowFiltersCollection.Where(t => t.FieldName.Equals(item.Key)).Count() > 0)
                            ids.Add(item.Key);
                    }

                    foreach (var id in ids)
                    {
                        viewModel.FieldIdDictionary.Remove(id);
                    }

                    List<string> newIdList = new List<string>();

                    // Each remaining entry's Value holds id strings; they are appended in
                    // dictionary order and duplicates across entries are kept.
                    foreach (var item in viewModel.FieldIdDictionary.Values)
                    {
                        newIdList.AddRange(item.Value);
                    }

                    // With no ids left, the Id filter stays removed and no replacement is added.
                    if (newIdList.Count > 0)
                    {

                        object filterValues = null;
                        RowsFilter rFilter = new RowsFilter();
                        // The Id column is looked up by Key, while idFilter above was matched by
                        // FieldName.
                        rFilter.Column = (Column)((XamGrid)sender).Columns.Where(ee => ee.Key == "Id").FirstOrDefault();
                        ComparisonCondition comp = new ComparisonCondition();
                        comp.Operator = ComparisonOperator.InOperand;

                        var filter = new KeyValuePair<string, List<string>>(ComparisonOperator.InOperand.ToString(), newIdList);

                        // The helper receives the int type and a pair keyed by the operator name
                        // "InOperand"; filterValues is passed by ref so the helper can set it.
                        GetFilterValuesByDataType(ref filterValues, typeof(int), filter);

                        comp.FilterValue = filterValues;
                        rFilter.Conditions.Add(comp);
                        ((XamGrid)sender).FilteringSettings.RowFiltersCollection.Add(rFilter);
                    }
                }
                // Awaiting an empty BeginInvoke resumes only after the dispatcher has run this
                // queued operation, so IsBusy is cleared after that point.
                await this.Dispatcher.BeginInvoke(new Action(() =>
                {

                }));

                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                StateManager.IsBusy = false;
            }
        }

        /// <summary>
        /// filterSetting maps a grid column key to a dictionary of ComparisonOperator names to
        /// value strings.
        /// </summary>
        private async void ActivityGanttChartDataGrid_FilteringCellValueEvaluationCompleted(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            try
            {
                // Searches under ActivityGanttChartDataGrid for a ProjectTableGrid; when none is
                // found the method does nothing.
                var grid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(ProjectTableGrid), false) as ProjectTableGrid;

                if (grid != null)
                {
                    ((XamGrid)grid).FilteringSettings.RowFiltersCollection.Clear();

                    // The grid's filters were cleared before this check, so a null or empty
                    // filterSetting leaves the grid unfiltered and publishes nothing.
                    var rowsFilterList = new List<RowsFilter>();

                    if (filterSetting != null && filterSetting.Count > 0)
                    {
                        foreach (var item in filterSetting)
                        {
                            // Keys with no matching column are skipped.
                            var gridFilterColumns = (Column)((XamGrid)grid).Columns.Where(ee => ee.Key == item.Key.ToString()).FirstOrDefault();

                            if (gridFilterColumns != null)
                            {
                                var key = gridFilterColumns.Key;

                                // Each background task is awaited before the next column starts,
                                // so only one task appends to rowsFilterList at a time.
                                await Task.Run(() =>
                                {
                                    object filterValues = null;

                                    var dict = new Dictionary<string, List<string>>();
                                    dict = item.Value;

                                    foreach (var filter in dict)
                                    {
                                        // A Nullable<T> column reports the type name "Nullable`1",
                                        // so the conversion type is taken from the column settings
                                        // instead of the grid column.
                                        if (gridFilterColumns.DataType.Name.Equals("Nullable`1"))
                                        {
                                            // columnHeaderLookup is searched by value to find the
                                            // header key, which then indexes columnSettingLookup.
                                            var headerMapping = ActivityGanttHeaderMapping.columnHeaderLookup.Where(ee => ee.Value == key).FirstOrDefault();
                                            // FirstOrDefault on a KeyValuePair sequence yields a
                                            // default pair with a null Key when nothing matches,
                                            // so the helper is not called.
                                            if (headerMapping.Key != null)
                                            {
                                                var columnParameters = ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key == headerMapping.Key).FirstOrDefault();
                                                if (columnParameters.Value != null)
                                                {
                                                    GetFilterValuesByDataType(ref filterValues, columnParameters.Value.DataType, filter);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            GetFilterValuesByDataType(ref filterValues, gridFilterColumns.DataType, filter);
                                        }
                                        // Enum.Parse throws for a name outside ComparisonOperator;
                                        // that aborts the remaining work before the dispatcher
                                        // step, leaving the grid cleared, and the catch logs it.
                                        var comparisonOperator = (ComparisonOperator)Enum.Parse(typeof(ComparisonOperator), filter.Key);

                                        // InOperand yields one RowsFilter with a single condition
                                        // whose FilterValue is the whole converted collection,
                                        // e.g. values "1" and "2" give one condition over both.
                                        if(comparisonOperator == ComparisonOperator.InOperand)
                                        {
                                            RowsFilter rFilter = new RowsFilter();
                                            ComparisonCondition comparisonCondition = new ComparisonCondition();
                                            if (filterValues != null)
                                            {
                                                comparisonCondition.FilterValue = filterValues;
                                            }
                                            else
                                            {
                                                comparisonCondition.FilterValue = null;
                                            }
                                            comparisonCondition.Operator = comparisonOperator;
                                            rFilter.Column = gridFilterColumns;
                                            rFilter.Conditions.Add(comparisonCondition);
                                            rowsFilterList.Add(rFilter);
                                        }
                                        else
                                        {
                                            // Other operators get one condition per converted
                                            // value inside one RowsFilter for the column, e.g.
                                            // GreaterThan with "3" and "7" gives two conditions.
                                            if (filterValues != null)
                                            {
                                                var enumerable = filterValues as IEnumerable;
                                                var valuesFilter = new RowsFilter();
                                                valuesFilter.Column = gridFilterColumns;
                                                foreach (var val in enumerable)
                                                {
                                                    ComparisonCondition condition = new ComparisonCondition();
                                                    condition.FilterValue = val;
                                                    condition.Operator = comparisonOperator;
                                                    valuesFilter.Conditions.Add(condition);
                                                }
                                                // valuesFilter is added once, after all its conditions,
                                                // and only when it holds at least one.
                                                if (valuesFilter.Conditions.Count > 0)
                                                    rowsFilterList.Add(valuesFilter);
                                            }
                                        }
                                    }

                                });
                            }
                        }
                    }

                    // The built filters are added to the grid on the dispatcher thread rather than
                    // inside the background tasks.
                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (rowsFilterList.Count > 0)
                        {
                            foreach (var ro in rowsFilterList)
                            {
                                ((XamGrid)grid).FilteringSettings.RowFiltersCollection.Add(ro);
                            }

                            // The event carries the grid itself and is only published when at
                            // least one filter was added.
                            if (filterSetting != null && filterSetting.Count > 0)
                            {
                                _eventAggregator.GetEvent<ActivityFilteredEvent>().Publish(grid);
                            }
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only; StateManager.IsBusy is not touched in this method.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }
}
