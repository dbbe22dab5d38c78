/*
 * Filters the activities Gantt by putting column filters on the table grid of the hidden
 * GanttBeforeFilter Gantt and building a display project from the rows that remain.
 * FilterGanttDataList applies the saved filters of the other columns plus the values just chosen
 * for one column. It then saves, for that column, the distinct values left in the result.
 * ReloadTaskCollection reapplies a whole saved setting with any operator. Both methods first lay
 * out GanttBeforeFilter through the dispatcher so its ProjectTableGrid can be found, and stop if
 * it is not. They then share one tail: collect the grid rows, build leaf and filtered task
 * collections on the thread pool, swap the result in as viewModel.Project and reapply task
 * settings.
 */
#pragma warning disable 1591

namespace RenneBex.Modules.Activities.Views
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Infragistics.Controls.Schedules;
    using Infragistics.Controls.Schedules.Primitives;
    using RenneBex.Infrastructure;
    using RenneBex.Modules.Activities.Menus;
    using System.Windows.Media.Effects;
    using Infragistics.Windows.Controls;

    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// filterParams.Key is the edited column's key: a value of columnHeaderLookup, a grid
        /// column key and a property name on the task type. filterParams.Value is the list of
        /// chosen values.
        /// </summary>
        private async void FilterGanttDataList(KeyValuePair<string, List<string>> filterParams)
        {
            // The busy flag stays raised for the whole run; within this method it is lowered only
            // on the path where the grid is missing.
            StateManager.IsBusy = true;

            // Filter the Project Data
            ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;

            // 1. store the current filter setting into local dictionary
            Dictionary<string, Dictionary<string, List<string>>> filterSetting = viewModel.GetActivityFilter() ?? new Dictionary<string, Dictionary<string, List<string>>>();

            // 2. find out if the Gantt Possible Filter List grid is visible, if NOT then show
            await this.Dispatcher.BeginInvoke(new Action(this.ShowPossibleActivityList));
            // Awaiting the queued layout call means the search runs only after GanttBeforeFilter
            // has been laid out.
            var beforeFilterTaskGrid = Infragistics.Windows.Utilities.GetDescendantFromType(this.GanttBeforeFilter, typeof(ProjectTableGrid), false) as ProjectTableGrid;

            // 3. Remove all the existing filter on Possible Filter List Gantt
            // The possible-filter list is made visible before this check; an absent grid ends
            // the method and clears IsBusy.
            if (beforeFilterTaskGrid == null)
            {
                StateManager.IsBusy = false;
                return;
            }

            // 4. Apply filter on Possible Filter List Gantt based on the filter config
            beforeFilterTaskGrid.FilteringSettings.RowFiltersCollection.Clear();
            // The edited column's saved filter is skipped, so its new values are not narrowed by
            // the old ones, and keys unknown to columnHeaderLookup are skipped too. Example: saved
            // {Status: [A,B], Owner: [X]} with Status edited to [C] adds Owner In [X] here, and
            // Status In [C] is added below.
            foreach (var eachFilter in filterSetting.Where(item => item.Key != filterParams.Key && ActivityGanttHeaderMapping.columnHeaderLookup.ContainsValue(item.Key)))
            {
                object filterValue = null;
                ColumnSetting column = null;

                if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsValue(eachFilter.Key))
                {
                    // columnHeaderLookup is searched in reverse, from value back to key; the Where
                    // above guarantees a match, so the key is not null.
                    string key = ActivityGanttHeaderMapping.columnHeaderLookup.Where(ee => ee.Value == eachFilter.Key).FirstOrDefault().Key;
                    // The indexer throws if the lookup key has no entry in columnSettingLookup.
                    column = ActivityGanttColumnParameters.columnSettingLookup[key];
                }

                // The grid column is matched on the header value, the same key the saved filter
                // uses.
                var gridFilterColumns = beforeFilterTaskGrid.Columns.Where(ee => ee.Key == eachFilter.Key).FirstOrDefault() as Infragistics.Controls.Grids.Column;

                Infragistics.Controls.Grids.RowsFilter rowFilter = new Infragistics.Controls.Grids.RowsFilter();
                Infragistics.ComparisonCondition columnCondition = new Infragistics.ComparisonCondition();
                columnCondition.Operator = Infragistics.ComparisonOperator.InOperand;
                // Only the value list of the first saved operator entry is used, and it is always
                // applied as InOperand.
                var operatorCond = new KeyValuePair<string, List<string>>(Infragistics.ComparisonOperator.InOperand.ToString(), eachFilter.Value.FirstOrDefault().Value);
                if (column != null)
                {
                    // The string values are converted to the column setting's data type, so they
                    // can compare with the cell values.
                    GetFilterValuesByDataType(ref filterValue, column.DataType, operatorCond);
                }

                columnCondition.FilterValue = filterValue;
                rowFilter.Conditions.Add(columnCondition);
                rowFilter.Column = gridFilterColumns;
                beforeFilterTaskGrid.FilteringSettings.RowFiltersCollection.Add(rowFilter);
            }

            // 5. Apply filter on Possibility List Gantt result
            //set filter for current edit field filtering so not based on previous filter result
            object editedFilterValue = null;
            // The edited column's filter is added after the saved ones of the other columns.
            var editedColumn = beforeFilterTaskGrid.Columns.Where(ee => ee.Key == filterParams.Key).FirstOrDefault() as Infragistics.Controls.Grids.Column;

            Infragistics.Controls.Grids.RowsFilter editedRowFilter = new Infragistics.Controls.Grids.RowsFilter();
            Infragistics.ComparisonCondition editedCondition = new Infragistics.ComparisonCondition();
            editedCondition.Operator = Infragistics.ComparisonOperator.InOperand;
            // The chosen values are used as given, not the saved ones, so a choice can widen the
            // column's filter as well as narrow it.
            var editedOperatorValues = new KeyValuePair<string, List<string>>(Infragistics.ComparisonOperator.InOperand.ToString(), filterParams.Value);
            ColumnSetting editedColumnSetting = null;
            if (ActivityGanttHeaderMapping.columnHeaderLookup.ContainsValue(filterParams.Key))
            {
                // Same reverse lookup as above; if the header is unknown, the setting stays null
                // and the condition keeps a null FilterValue.
                string key = ActivityGanttHeaderMapping.columnHeaderLookup.Where(ee => ee.Value == filterParams.Key).FirstOrDefault().Key;
                editedColumnSetting = ActivityGanttColumnParameters.columnSettingLookup[key];
            }
            if (editedColumnSetting != null)
            {
                GetFilterValuesByDataType(ref editedFilterValue, editedColumnSetting.DataType, editedOperatorValues);
            }

            editedCondition.FilterValue = editedFilterValue;
            editedRowFilter.Conditions.Add(editedCondition);
            editedRowFilter.Column = editedColumn;
            beforeFilterTaskGrid.FilteringSettings.RowFiltersCollection.Add(editedRowFilter);

            var newProject = new Project();
            var collection = new List<ProjectTask>();
            // The export leaf collection is emptied on every pass, before the filtered tasks are
            // rebuilt.
            viewModel.filteredExportExcelLeafCollection.Clear();
            // The rows are read after all filters are in place; row data that is not a ProjectTask
            // is added as null.
            foreach (var row in beforeFilterTaskGrid.Rows)
            {
                var task = row.Data;
                collection.Add(row.Data as ProjectTask);
            }

            // The current project is read before viewModel.Project is replaced below.
            Project currentProject = this.GetCurrentProject(viewModel);

            newProject.BeginLoadData();
            // Both builds run on the thread pool, one after the other, because the filtered Gantt
            // needs the leaf collection. The await brings control back to the calling context
            // before TaskCollectionForFilter is set.
            var leafTask = await Task.Run(() => this.CreateLeafCollection(collection));
            var taskCollection = await Task.Run(() => this.CreateFilteredGantt(collection, newProject, currentProject, leafTask));
            viewModel._projectService.TaskCollectionForFilter = taskCollection;
            // The tasks are added between BeginLoadData and EndLoadData, so the new project is
            // finished loading before it is displayed.
            newProject.EndLoadData();

            // create a new project structure for display only
            this.CreateTaskCollectionAfterFilter(newProject.RootTask.Tasks, viewModel);

            // update project setting
            newProject.Settings = viewModel.Project.Settings;

            // Settings were copied from the outgoing project first, because after this assignment
            // viewModel.Project is the filtered one.
            viewModel.Project = newProject;
            RenneBex.Infrastructure.Setting.TaskSettingHelper.SetTaskSetting(viewModel.Project);
            // Task settings are reapplied to both the filtered project and the unfiltered source.
            RenneBex.Infrastructure.Setting.TaskSettingHelper.SetTaskSetting(viewModel.ProjectBeforeFilter);
            this.SetActivityFilterIcon(string.Empty);
            this.ClearActivityGanttData(true);

            // start to update the filter setting dictionary
            List<string> allSameColumnLists = new List<string>();
            // The saved values for the edited column come from the filtered result, not from the
            // user's choice. Reflection reads the filterParams.Key property, so that name must
            // exist as a public property on every task's type.
            foreach (var items in viewModel._projectService.TaskCollectionForFilter.Values)
            {
                string headerValue = items.GetType().GetProperty(filterParams.Key).GetValue(items) != null ? items.GetType().GetProperty(filterParams.Key).GetValue(items).ToString() : string.Empty;

                // Null, empty and whitespace-only values all map to the "(Empty)" token. Example:
                // A, null, " ", A gives [A, (Empty)].
                if (string.IsNullOrEmpty(headerValue) || string.IsNullOrWhiteSpace(headerValue))
                {
                    headerValue = "(Empty)";
                }

                // Duplicates are dropped, but first-seen order is kept.
                if (!allSameColumnLists.Contains(headerValue))
                {
                    allSameColumnLists.Add(headerValue);
                }
            }

            Dictionary<string, List<string>> operatorValueLists = new Dictionary<string, List<string>>();
            // The rebuilt entry always has a single InOperand operator, and any other operators
            // saved for this column are replaced.
            operatorValueLists.Add(Infragistics.ComparisonOperator.InOperand.ToString(), allSameColumnLists);

            // Removing before Add keeps Add from throwing on an existing key, so the edited
            // column's entry is replaced rather than merged.
            if (filterSetting.ContainsKey(filterParams.Key))
            {
                filterSetting.Remove(filterParams.Key);
            }

            filterSetting.Add(filterParams.Key, operatorValueLists);

            viewModel.SaveActivityFilter(filterSetting);
        }

        /// <summary>
        /// Lets the hidden possible-filter Gantt lay out, so its table grid exists to be filtered.
        /// </summary>
        private void ShowPossibleActivityList()
        {
            // UpdateLayout forces a layout pass, so the grid inside GanttBeforeFilter exists
            // before its descendants are searched.
            this.GanttBeforeFilter.UpdateLayout();
        }

        /// <summary>
        /// Rebuilds the filtered Gantt from a complete saved setting: column key, then operator
        /// name, then value list. Every column is filtered, and the busy flag is not touched.
        /// </summary>
        private async void ReloadTaskCollection(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            // create a new project structure for display only
            ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;

            // find out if the Gantt Possible Filter List grid is visible, if NOT then show
            await this.Dispatcher.BeginInvoke(new Action(this.ShowPossibleActivityList));
            // This method uses the same layout-then-search step as FilterGanttDataList; a missing
            // grid ends the method at the check further down.
            var beforeFilterTaskGrid = Infragistics.Windows.Utilities.GetDescendantFromType(this.GanttBeforeFilter, typeof(ProjectTableGrid), false) as ProjectTableGrid;
            Project currentProject = this.GetCurrentProject(viewModel);

            if (beforeFilterTaskGrid != null)
            {
                // Remove all the existing filter on Possible Filter List Gantt
                beforeFilterTaskGrid.FilteringSettings.RowFiltersCollection.Clear();
                // Filters are gathered in a list first and added to the grid together in one
                // dispatcher call after every column has been processed.
                List<Infragistics.Controls.Grids.RowsFilter> rowsFilterList = new List<Infragistics.Controls.Grids.RowsFilter>();

                foreach (var item in filterSetting)
                {
                    // Each saved key must match a grid column, because the column's DataType is
                    // read below without a null check.
                    var gridFilterColumns = beforeFilterTaskGrid.Columns.Where(ee => ee.Key == item.Key.ToString()).FirstOrDefault() as Infragistics.Controls.Grids.Column;
                    string key = item.Key;

                    // Each column's conditions are built in a queued dispatcher action, and the
                    // await waits for that action before the next column starts.
                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // filterValue is shared by all of this column's operator entries and
                        // passed by ref, so each conversion starts from the previous entry's
                        // result.
                        object filterValue = null;
                        var filterConditions = item.Value;
                        foreach (var filterCondition in filterConditions)
                        {
                            // The Name "Nullable`1" matches any Nullable<T> column, so the
                            // underlying type is taken from the column setting instead.
                            if (gridFilterColumns.DataType.Name.Equals("Nullable`1"))
                            {
                                // Get DataType from column setting where item.Key (header name in saving setting) corresponds to HeaderID to find
                                // the mapping from ActivityGanttColumnParameters
                                var headerMapping = ActivityGanttHeaderMapping.columnHeaderLookup.Where(ee => ee.Value == key).FirstOrDefault();

                                // A default pair from FirstOrDefault has a null Key, which means
                                // the header is not in columnHeaderLookup.
                                if (headerMapping.Key != null)
                                {
                                    var keyValueMapping = ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key == headerMapping.Key).FirstOrDefault();

                                    if (keyValueMapping.Value != null)
                                    {
                                        GetFilterValuesByDataType(ref filterValue, keyValueMapping.Value.DataType, filterCondition);
                                    }
                                }

                                // For ID, since column setting DataType defines to string, so it has to handled separately
                                // If we change the data type to int, then show all activities will have problem.
                                if (key == "Id" && filterSetting.Count > 1)
                                {
                                    // This conversion runs after the column-setting one and
                                    // overrides it with int values.
                                    GetFilterValuesByDataType(ref filterValue, typeof(int), filterCondition);
                                }
                            }
                            else
                            {
                                // Columns that are not nullable convert straight to the grid
                                // column's own data type.
                                GetFilterValuesByDataType(ref filterValue, gridFilterColumns.DataType, filterCondition);
                            }

                            // The saved operator name is parsed back to the enum, and Enum.Parse
                            // throws if the name is not a member.
                            Infragistics.ComparisonOperator comparisonOperator = (Infragistics.ComparisonOperator)System.Enum.Parse(typeof(Infragistics.ComparisonOperator), filterCondition.Key);

                            if (comparisonOperator == Infragistics.ComparisonOperator.InOperand)
                            {
                                // InOperand gets one condition that holds the whole converted
                                // value list.
                                Infragistics.Controls.Grids.RowsFilter rowFilter = new Infragistics.Controls.Grids.RowsFilter();
                                Infragistics.ComparisonCondition columnCondition = new Infragistics.ComparisonCondition();
                                if (filterValue != null)
                                {
                                    columnCondition.FilterValue = filterValue;
                                }
                                else
                                {
                                    columnCondition.FilterValue = null;
                                }

                                columnCondition.Operator = comparisonOperator;
                                rowFilter.Column = gridFilterColumns;
                                rowFilter.Conditions.Add(columnCondition);
                                rowsFilterList.Add(rowFilter);
                            }
                            else if (filterValue != null)
                            {
                                // Other operators get one condition per value, all sharing one
                                // RowsFilter, which is added once when it holds any.
                                var filterValueList = filterValue as System.Collections.IEnumerable;
                                // A RowsFilter with no conditions is never added, so an empty
                                // value list adds nothing.
                                var rowFilter = new Infragistics.Controls.Grids.RowsFilter();
                                rowFilter.Column = gridFilterColumns;
                                foreach (var filterItem in filterValueList)
                                {
                                    var facilityFilterCondition = new Infragistics.ComparisonCondition();
                                    facilityFilterCondition.FilterValue = filterItem;
                                    facilityFilterCondition.Operator = comparisonOperator;
                                    rowFilter.Conditions.Add(facilityFilterCondition);
                                }
                                if (rowFilter.Conditions.Count > 0)
                                    rowsFilterList.Add(rowFilter);
                            }
                        }
                    }));
                }

                await this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (rowsFilterList.Count > 0)
                    {
                        foreach (var row in rowsFilterList)
                        {
                            // Filters are added in column order, and within a column in operator
                            // order.
                            beforeFilterTaskGrid.FilteringSettings.RowFiltersCollection.Add(row);
                        }
                    }
                }));
            }

            if (beforeFilterTaskGrid == null)
            {
                // The rebuild below needs the grid's rows, so nothing changes when the grid is
                // missing.
                return;
            }

            var newProject = new Project();
            var collection = new List<ProjectTask>();
            // From here the steps match the tail of FilterGanttDataList, except that no filter
            // setting is saved afterwards.
            viewModel.filteredExportExcelLeafCollection.Clear();
            // This loop is reached only when the grid was found.
            foreach (var row in beforeFilterTaskGrid.Rows)
            {
                var task = row.Data;
                // Row data that is not a ProjectTask is added as null.
                collection.Add(row.Data as ProjectTask);
            }

            newProject.BeginLoadData();
            var leafTask = await Task.Run(() => this.CreateLeafCollection(collection));
            // The leaf collection must be built first, since the filtered Gantt uses it.
            var taskCollection = await Task.Run(() => this.CreateFilteredGantt(collection, newProject, currentProject, leafTask));
            viewModel._projectService.TaskCollectionForFilter = taskCollection;
            newProject.EndLoadData();

            // The display task structure is rebuilt from the new project's root tasks.
            this.CreateTaskCollectionAfterFilter(newProject.RootTask.Tasks, viewModel);

            // update project setting
            newProject.Settings = viewModel.Project.Settings;

            // Settings were copied from the outgoing project before this swap.
            viewModel.Project = newProject;
            RenneBex.Infrastructure.Setting.TaskSettingHelper.SetTaskSetting(viewModel.Project);
            // Task settings are reapplied to both the filtered project and the unfiltered source.
            RenneBex.Infrastructure.Setting.TaskSettingHelper.SetTaskSetting(viewModel.ProjectBeforeFilter);
            this.SetActivityFilterIcon(string.Empty);
            // The filter icon and Gantt data are reset in the same order as in
            // FilterGanttDataList.
            this.ClearActivityGanttData(true);
        }
    }
}

#pragma warning restore 1591
