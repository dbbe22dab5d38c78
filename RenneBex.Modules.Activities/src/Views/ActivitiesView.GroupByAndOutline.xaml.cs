using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Collections;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Menus;
using Infragistics.Win.UltraWinGanttView;
using System.Windows.Documents;
using Infragistics.Controls;
using Infragistics.Windows.Reporting;
using Infragistics.Controls.Grids.Primitives;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for Activities.xaml
    /// </summary>
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        #region public members

        #region method
#if OTHER_VERSION // other version: the kept copies are in ActivitiesView.DateFormats (ChangeResourcesGridDateFormat, ChangeTimescaleToolTipDateFormat)
        public async void ChangeResourcesGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            try
            {
                var columns = dataGrid.FieldLayouts[0].Fields;

                await dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var selectedColumn in columns)
                    {
                        if (selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.PlannedStartDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.PlannedFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ActualStartDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ActualFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.RemainingStartDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.RemainingFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.EarlyStartDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.EarlyFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.LateStartDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.LateFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ConstraintDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.SecondaryConstraintDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.BaselineStartDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.BaselineFinishDate].Name || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.DateAdded].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.BaselineProjectStartDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.BaselineProjectFinishDate].Name
                            || selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.BaselineProjectStartDate].Name)
                        {
                            var cellListItem = new List<DataPresenterBase>();
                            if (selectedColumn.CellValuePresenters.Count > 0)
                            {
                                foreach (var columnCell in selectedColumn.CellValuePresenters)
                                {
                                    // Only cells whose declared value type is object are
                                    // reformatted. Typed cells keep their own display.
                                    if (columnCell.ValueType == typeof(object))
                                    {
                                        if (columnCell.Value != null)
                                        {
                                            DateTime dt;

                                            RenneBex.Infrastructure.Setting.GanttChartColumn column = ProjectParameters.GanttChartColumnList.Where(w => w.ColumnText == selectedColumn.Label.ToString()).FirstOrDefault();

                                            // DATE_ADDED values, like every other date column, go
                                            // through Convert.ToDateTime, which also accepts
                                            // strings, such as values already reformatted by an
                                            // earlier call.
                                            if (column?.ColumnValue == "DATE_ADDED")
                                            {
                                                dt = Convert.ToDateTime(columnCell.Value);
                                            }
                                            else
                                            {
                                                dt = Convert.ToDateTime(columnCell.Value);
                                            }
                                            // The format string is looked up by the user's chosen
                                            // date-format key. Formatting uses the invariant
                                            // culture's DateTimeFormat, so month and day names are
                                            // the same on any machine.
                                            columnCell.Text = dt.ToString(dateFormatDictionary[ProjectParameters.OTBacktoUTCList.ApplicationUserDateFormat], System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
                                            // The cell value is replaced by the formatted string,
                                            // so after this call the cell holds text rather than a
                                            // DateTime.
                                            columnCell.Value = dt.ToString(dateFormatDictionary[ProjectParameters.OTBacktoUTCList.ApplicationUserDateFormat], System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
                                        }
                                    }
                                }
                            }
                        }
                    }
                });

            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
        private async void ChangeTimescaleToolTipDateFormat(Dictionary<string, string> displayDateFormat)
        {
            try
            {
                await Task.Run(() =>
                {
                    var intervals = ActivityGanttChartDataGrid.TimelineSettings.Headers.Intervals;
                    foreach (var overUnit in intervals)
                    {
                        // Each timeline interval gets its own formatter built from the same format
                        // dictionary.
                        overUnit.DisplayFormatter = new ActivityGlanttChartColumnConverter(displayDateFormat);
                    }
                });

            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
#endif

#if OTHER_VERSION // other version (WbsList, GanttColumnName, XamGantt.GroupBySettings exist nowhere): ClearActivitesGridAsync in ActivitiesView.DateFormats does this job
        private async void WBSGroupByColumn(string Wbs)
        {
            try
            {
                if (string.IsNullOrEmpty(Wbs))
                {
                    return;
                }

                if (((ActivitiesViewModel)DataContext).WbsList is null)
                {
                    return;
                }

                // Grouping is cleared first, so the WBS and activity-id groups below are the only
                // ones applied.
                dataGrid.GroupBySettings.GroupByColumns.Clear();
                dataGrid.GroupBySettings.GroupByComparers.Clear();

                var columns = dataGrid.FieldLayouts[0].Fields;

                await dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var selectedColumn in columns)
                    {
                        if (selectedColumn.Label.ToString() == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name)
                        {
                            var cellListItem = new List<DataPresenterBase>();
                            if (selectedColumn.CellValuePresenters.Count > 0)
                            {
                                foreach (var columnCell in selectedColumn.CellValuePresenters)
                                {
                                    if (columnCell.ValueType == typeof(object))
                                    {
                                        if (columnCell.Value != null)
                                        {
                                            // WBS values are turned into strings so that the
                                            // Equals test below compares strings.
                                            columnCell.Text = columnCell.Value.ToString();
                                            columnCell.Value = columnCell.Value.ToString();

                                            // Cells typed as object match only on full equality.
                                            // Typed cells match when the WBS text contains their
                                            // value.
                                            if ((!string.IsNullOrEmpty(Wbs)) && columnCell.Value.Equals(Wbs))
                                            {
                                                cellListItem.Add(columnCell);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (Wbs.Contains(columnCell.Value.ToString()))
                                        {
                                            cellListItem.Add(columnCell);
                                        }
                                    }

                                }
                                // The view model's cell list is replaced only when at least one
                                // cell matched, so a search with no matches keeps the previous
                                // list.
                                if (cellListItem.Count > 0)
                                {
                                    ((ActivitiesViewModel)DataContext).WbsList.CellItemList = cellListItem;
                                }
                            }
                        }
                    }
                });

                // The order is significant: WBS is the outer group and activity id is the inner
                // group.
                dataGrid.GroupBySettings.GroupByColumns.Add(dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name]);
                dataGrid.GroupBySettings.GroupByColumns.Add(dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name]);
                var column = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                column.ForEach(c => { c.IsVisibleInSingleColumnMode = false; });
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Clear();
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Add(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.WBSCODE]);
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Add(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.ACTIVITY_ID]);
                // The chart is grouped on WBS, activity id, start and finish, in that order, so
                // its rows follow the table's grouping.
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Add(ActivityGanttChartDataGrid.Columns["StartDate"]);
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Add(ActivityGanttChartDataGrid.Columns["EndDate"]);
                var groupByColumn = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                List<GroupByColumnModel> groupByList = new List<GroupByColumnModel>();
                foreach (var item in groupByColumn)
                {
                    groupByList.Add(new GroupByColumnModel()
                    {
                        ColumnKey = item.Key,
                        DataType = item.DataType,
                        GroupByDataItem = null,
                        HeaderText = item.HeaderText,
                        SortDirection = "",
                        subGroupByList = null,
                        Tag = "",
                        ViewColumnText = "",
                        WbsGroupByDataItem = null,
                    });
                }
                // The first rule of the first field layout is treated as the column-visibility
                // rule. Each setter is matched by its SourcePropertyName against a grouped header.
                var visibleColumnRule = dataGrid.FieldLayouts[0].Rules[0];

                for (int i = 0; i < visibleColumnRule.Setters.Count; i++)
                {
                    for (int j = 0; j < groupByList.Count; j++)
                    {
                        Setter vr = visibleColumnRule.Setters[i] as Setter;
                        if (vr.SourcePropertyName == groupByList[j].HeaderText)
                        {
                            vr.Value = Infragistics.Controls.Grids.Primitives.ColumnVisibility.HiddenInLayout;
                        }
                    }
                }

                // The two group columns stay visible even after the visibility rule hides them in
                // the layout.
                dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name].IsVisibleInSingleColumnMode = true;
                dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name].IsVisibleInSingleColumnMode = true;
                dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name].IsVisible = true;
                dataGrid.Columns[ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name].IsVisible = true;

                // Subscribers get the grid after its grouping has changed, so the chart can
                // rebuild its groups from it.
                _eventAggregator.GetEvent<SetGroupByDataToGanttEvent>().Publish(dataGrid);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
#endif
        private void ApplyGroupByColumn(List<RenneBex.Infrastructure.Setting.GroupByColumnModel> groupByModel)
        {
            GroupByFunction(groupByModel);
        }
        private void DefaultGroupBy(string str)
        {
            // The busy flag is raised before the chart data is cleared. Resetting the flag is left
            // to whoever handles the published event.
            StateManager.IsBusy = true;
            ClearActivityGanttData(true);
            dataGrid.GroupBySettings.GroupByColumns.Clear();
            _eventAggregator.GetEvent<SetGroupByDataToGanttEvent>().Publish(dataGrid);
        }

#if OTHER_VERSION // other version (GroupByData.HeaderText/GroupByDataItem, GanttLibraryColumns exist nowhere): ActivitiesView_SetGroupByDataSet in ActivitiesView.ExpandAndGroupBy does this job
        private async void DeleteGroupByColumn(List<GroupBySettingViewModel.GroupByData> groupBydeleteRecordList)
        {
            try
            {
                var columns = dataGrid.FieldLayouts[0].Fields;

                await dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var selectedColumn in columns)
                    {
                        foreach (var item in groupBydeleteRecordList)
                        {
                            if (selectedColumn.Label.ToString() == item.HeaderText)
                            {
                                var cellListItem = new List<DataPresenterBase>();
                                if (selectedColumn.CellValuePresenters.Count > 0)
                                {
                                    foreach (var columnCell in selectedColumn.CellValuePresenters)
                                    {
                                        if (columnCell.ValueType == typeof(object))
                                        {
                                            if (columnCell.Value != null)
                                            {
                                                columnCell.Text = columnCell.Value.ToString();

                                                if (item.GroupByDataItem.Equals(columnCell.Value))
                                                {
                                                    cellListItem.Add(columnCell);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (item.GroupByDataItem.Contains(columnCell.Value))
                                            {
                                                cellListItem.Add(columnCell);
                                            }
                                        }

                                    }
                                    if (cellListItem.Count > 0)
                                    {
                                        ((ActivitiesViewModel)DataContext).WbsList.CellItemList = cellListItem;
                                        // Removing a group column ends the search for that column.
                                        // Removal happens only when at least one cell matched the
                                        // deleted group value.
                                        dataGrid.GroupBySettings.GroupByColumns.Remove(dataGrid.Columns[selectedColumn.Name]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    var groupByColumn = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                    groupByColumn.ForEach(c => { c.IsVisibleInSingleColumnMode = false; });
                });

                var column = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                column.ForEach(c => { c.IsVisibleInSingleColumnMode = false; });
                if (ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Contains(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.WBSCODE]))
                {
                    ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Remove(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.WBSCODE]);
                }
                if (ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Contains(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.ACTIVITY_ID]))
                {
                    ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Remove(ActivityGanttChartDataGrid.Columns[(int)GanttLibraryColumns.ACTIVITY_ID]);
                }
                if (ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Contains(ActivityGanttChartDataGrid.Columns["StartDate"]))
                {
                    ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Remove(ActivityGanttChartDataGrid.Columns["StartDate"]);
                }
                if (ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Contains(ActivityGanttChartDataGrid.Columns["EndDate"]))
                {
                    ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Remove(ActivityGanttChartDataGrid.Columns["EndDate"]);
                }
                ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns.Add(ActivityGanttChartDataGrid.Columns["EndDate"]);
                dataGrid.ColumnScrollBarVisibilityMode = ColumnScrollBarVisibilityMode.Show;
                ActivityGanttChartDataGrid.TimelineSettings.VirtualizationMode = TimelineVirtualizationMode.Adaptive;
                var groupByColumns = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                groupByColumns.ForEach(c => { c.IsVisibleInSingleColumnMode = true; });
                // When no table group is left, the WBS and activity-id columns are dropped from
                // the chart's first table. This happens once, as soon as one chart group column is
                // found that is not bound to a table field.
                if (dataGrid.GroupBySettings.GroupByColumns.Count < 1)
                {
                    foreach (var column1 in ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns)
                    {
                        if (!((IList<Infragistics.Windows.DataPresenter.Column>)dataGrid.FieldLayouts[0].Fields).Contains(column1.BoundDataField))
                        {
                            ProjectColumn toRemove = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name).FirstOrDefault();
                            ProjectColumn toRemove2 = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name).FirstOrDefault();
                            if (toRemove != null)
                            {
                                ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove);
                            }
                            if (toRemove2 != null)
                            {
                                ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove2);
                            }
                            break;
                        }
                    }
                }
                var visibleColumnRule = dataGrid.FieldLayouts[0].Rules[0];

                for (int i = 0; i < visibleColumnRule.Setters.Count; i++)
                {
                    for (int j = 0; j < groupBydeleteRecordList.Count; j++)
                    {
                        Setter vr = visibleColumnRule.Setters[i] as Setter;
                        // Deleted group columns become visible again, except WBS and activity id,
                        // which keep their current rule value.
                        if (vr.SourcePropertyName == groupBydeleteRecordList[j].HeaderText && !(vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name
                            || vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name))
                        {
                            vr.Value = Infragistics.Controls.Grids.Primitives.ColumnVisibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
#endif

#if OTHER_VERSION // other version (GroupByColumnModel.ViewColumnText, GanttColumnName exist nowhere): GroupByFunction in ActivitiesView.ExpandAndGroupBy does this job
        private async void GroupByOnColumnName(List<RenneBex.Infrastructure.Setting.GroupByColumnModel> groupByModel)
        {
            try
            {
                // An empty list leaves the current grouping as it is.
                if (groupByModel.Count < 1)
                {
                    return;
                }
                dataGrid.GroupBySettings.GroupByColumns.Clear();
                dataGrid.GroupBySettings.GroupByComparers.Clear();

                var columns = dataGrid.FieldLayouts[0].Fields;

                await dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var selectedColumn in columns)
                    {
                        foreach (var item in groupByModel)
                        {
                            if (selectedColumn.Label.ToString() == item.ViewColumnText)
                            {
                                var cellListItem = new List<DataPresenterBase>();
                                if (selectedColumn.CellValuePresenters.Count > 0)
                                {
                                    foreach (var columnCell in selectedColumn.CellValuePresenters)
                                    {
                                        if (columnCell.ValueType == typeof(object))
                                        {
                                            if (columnCell.Value != null)
                                            {
                                                columnCell.Text = columnCell.Value.ToString();

                                                if (item.GroupByDataItem.Equals(columnCell.Value))
                                                {
                                                    cellListItem.Add(columnCell);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (item.GroupByDataItem.Contains(columnCell.Value))
                                            {
                                                cellListItem.Add(columnCell);
                                            }
                                        }

                                    }
                                    if (cellListItem.Count > 0)
                                    {
                                        ((ActivitiesViewModel)DataContext).WbsList.CellItemList = cellListItem;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                });

                // Group columns are added in list order, so the first model in the list is the
                // outermost group.
                foreach (var item in groupByModel)
                {
                    dataGrid.GroupBySettings.GroupByColumns.Add(dataGrid.Columns[item.ViewColumnText]);
                }
                var column = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                column.ForEach(c => { c.IsVisibleInSingleColumnMode = true; });
                foreach (var column1 in ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns)
                {
                    if (!((IList<Infragistics.Windows.DataPresenter.Column>)dataGrid.FieldLayouts[0].Fields).Contains(column1.BoundDataField))
                    {
                        ProjectColumn toRemove = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name).FirstOrDefault();
                        ProjectColumn toRemove2 = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name).FirstOrDefault();
                        if (toRemove != null)
                        {
                            ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove);
                        }
                        if (toRemove2 != null)
                        {
                            ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove2);
                        }
                        break;
                    }
                }
                var visibleColumnRule = dataGrid.FieldLayouts[0].Rules[0];

                for (int i = 0; i < visibleColumnRule.Setters.Count; i++)
                {
                    for (int j = 0; j < groupByModel.Count; j++)
                    {
                        Setter vr = visibleColumnRule.Setters[i] as Setter;
                        // Grouped columns are hidden from the layout, except WBS and activity id.
                        if (vr.SourcePropertyName == groupByModel[j].HeaderText && !(vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name
                            || vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name))
                        {
                            vr.Value = Infragistics.Controls.Grids.Primitives.ColumnVisibility.HiddenInLayout;
                        }
                    }
                }

                foreach (var item in groupByModel)
                {
                    if (dataGrid.Columns[item.ViewColumnText] != null)
                    {
                        dataGrid.Columns[item.ViewColumnText].IsVisibleInSingleColumnMode = false;
                        dataGrid.Columns[item.ViewColumnText].IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
#endif
#if OTHER_VERSION // other version: the kept copy is in ActivitiesView.ExpandAndGroupBy (GroupByFunction)
        private async void GroupByFunction(List<RenneBex.Infrastructure.Setting.GroupByColumnModel> groupByModelList)
        {
            try
            {

                // An empty list returns before anything is cleared, so the existing grouping
                // remains.
                if (groupByModelList.Count < 1)
                {
                    return;
                }

                dataGrid.GroupBySettings.GroupByColumns.Clear();
                dataGrid.GroupBySettings.GroupByComparers.Clear();

                var columns = dataGrid.FieldLayouts[0].Fields;
                var ganttColumn = ProjectParameters.GanttChartColumnList.Select(w => w.ColumnValue).ToList();
                var errorInGrouping = false;

                await dataGrid.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var item in groupByModelList)
                    {
                        foreach (var selectedColumn in columns)
                        {
                            // WBS is no longer the tree column once grouping is applied, so the
                            // hierarchy comes from the groups and not from the outline.
                            ProjectColumn activitiesColumn = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name).FirstOrDefault();
                            if (activitiesColumn != null)
                            {
                                activitiesColumn.IsTreeColumn = false;
                            }
                            if (selectedColumn.Label.ToString() == item.ViewColumnText)
                            {
                                var cellListItem = new List<DataPresenterBase>();
                                if (selectedColumn.CellValuePresenters.Count > 0)
                                {
                                    foreach (var columnCell in selectedColumn.CellValuePresenters)
                                    {
                                        if (columnCell.ValueType == typeof(object))
                                        {
                                            if (columnCell.Value != null)
                                            {
                                                GanttColumnName ganttcolumnName;
                                                // TryParse leaves the default enum value when the
                                                // field name is not a GanttColumnName member. The
                                                // column lookup below then uses that default.
                                                Enum.TryParse(columnCell.Field.Name, out ganttcolumnName);
                                                RenneBex.Infrastructure.Setting.GanttChartColumn ganttChartColumn;
                                                ganttChartColumn = ProjectParameters.GanttChartColumnList.Where(w => w.ColumnValue == ganttcolumnName.ToString()).FirstOrDefault();
                                                if (ganttChartColumn != null)
                                                {
                                                    // Boolean cells show localized Yes or No text taken
                                                    // from the code dictionary, instead of True or
                                                    // False.
                                                    if (columnCell.Field.DataType == typeof(bool))
                                                    {
                                                        if ((bool)(columnCell.Value) == false)
                                                            columnCell.Text = ProjectParameters.GenerateActivityCodeDictionary["No"].ToString();
                                                        else
                                                            columnCell.Text = ProjectParameters.GenerateActivityCodeDictionary["Yes"].ToString();
                                                    }
                                                    else
                                                    {
                                                        columnCell.Text = columnCell.Value.ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    columnCell.Text = columnCell.Value.ToString();
                                                }

                                                // The value is stored as text so that it compares as
                                                // a string with GroupByDataItem.
                                                columnCell.Value = columnCell.Value.ToString();

                                                if (item.GroupByDataItem.Equals(columnCell.Value))
                                                {
                                                    cellListItem.Add(columnCell);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (item.GroupByDataItem.Contains(columnCell.Value))
                                            {
                                                cellListItem.Add(columnCell);
                                            }
                                        }

                                    }
                                    if (cellListItem.Count > 0)
                                    {
                                        ((ActivitiesViewModel)DataContext).WbsList.CellItemList = cellListItem;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                });

                foreach (var item in groupByModelList)
                {
                    // A header that is missing from the table marks the grouping as failed. The
                    // other headers are still applied.
                    if (dataGrid.Columns[item.HeaderText] != null)
                    {
                        dataGrid.GroupBySettings.GroupByColumns.Add(dataGrid.Columns[item.HeaderText]);
                        // The comparer registered for this header is removed, so the column groups
                        // by its default comparison.
                        dataGrid.GroupBySettings.GroupByComparers.Remove(dataGrid.GroupBySettings.GroupByComparers[item.HeaderText]);

                    }
                    else
                    {
                        errorInGrouping = true;
                    }
                }
                var column = dataGrid.GroupBySettings.GroupByColumns.ToList<Column>();
                column.ForEach(c =>
                {
                    c.IsVisibleInSingleColumnMode = false; c.IsVisible = true;
                });
                foreach (var column1 in ActivityGanttChartDataGrid.GroupBySettings.GroupByColumns)
                {
                    // The chart's WBS and activity-id columns are dropped once, when the first
                    // chart group column not bound to a table field is found.
                    if (!((IList<Infragistics.Windows.DataPresenter.Column>)dataGrid.FieldLayouts[0].Fields).Contains(column1.BoundDataField))
                    {
                        ProjectColumn toRemove = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name).FirstOrDefault();
                        ProjectColumn toRemove2 = ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Where(x => x.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name).FirstOrDefault();
                        if (toRemove != null)
                        {
                            ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove);
                        }
                        if (toRemove2 != null)
                        {
                            ActivityGanttChartDataGrid.ViewProvider.Tables[0].Columns.Remove(toRemove2);
                        }
                        break;
                    }
                }
                var visibleColumnRule = dataGrid.FieldLayouts[0].Rules[0];

                for (int i = 0; i < visibleColumnRule.Setters.Count; i++)
                {
                    for (int j = 0; j < groupByModelList.Count; j++)
                    {
                        Setter vr = visibleColumnRule.Setters[i] as Setter;
                        if (vr.SourcePropertyName == groupByModelList[j].HeaderText && !(vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSCODE].Name
                            || vr.SourcePropertyName == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_ID].Name))
                        {
                            vr.Value = Infragistics.Controls.Grids.Primitives.ColumnVisibility.HiddenInLayout;
                        }
                    }
                }

                // Columns used for grouping stay visible in the table but are left out of the
                // single-column mode.
                foreach (var item in groupByModelList)
                {
                    if (dataGrid.Columns[item.ViewColumnText] != null)
                    {
                        dataGrid.Columns[item.ViewColumnText].IsVisibleInSingleColumnMode = false;
                        dataGrid.Columns[item.ViewColumnText].IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
#endif
        #endregion

        #region private method

        /// <summary>
        /// TO collapse the node to the expected level
        /// </summary>
        /// <param name="tasks">half model list of tasks</param>
        /// <param name="level">the expected level</param>
        private void CollapseToLevel(IList<Infragistics.Controls.Schedules.ProjectTask> tasks, int level, List<Infragistics.Controls.Schedules.ProjectTask> expandedTasks, List<Infragistics.Controls.Schedules.ProjectTask> collapsedTasks)
        {
            foreach (Infragistics.Controls.Schedules.ProjectTask task in tasks)
            {
                // Tasks at exactly the target level are collected for collapsing, and their
                // subtrees are not visited. Shallower tasks are expanded and searched further, and
                // deeper tasks are never reached. For example, with level 2, level-1 tasks expand
                // and level-2 tasks collapse.
                if (task.OutlineLevel == level)
                {
                    var taskObj = new Infragistics.Controls.Schedules.ProjectTask();
                    taskObj = task;
                    collapsedTasks.Add(taskObj);
                }
                else if (task.OutlineLevel < level)
                {
                    var taskObj = new Infragistics.Controls.Schedules.ProjectTask();
                    taskObj = task;
                    expandedTasks.Add(taskObj);
                    CollapseToLevel(task.Tasks, level, expandedTasks, collapsedTasks);
                }
            }
        }

        /// <summary>
        /// To set Gantt chart outline level
        /// </summary>
        /// <param name="level"></param>
        private async void SetGanttOutline(int level)
        {
            List<Infragistics.Controls.Schedules.ProjectTask> expandedTasks = new List<Infragistics.Controls.Schedules.ProjectTask>();
            List<Infragistics.Controls.Schedules.ProjectTask> collapsedTasks = new List<Infragistics.Controls.Schedules.ProjectTask>();
            // The tree is only walked on a worker thread, filling the two lists. The IsExpanded
            // changes happen after the await, back on the calling context.
            await Task.Run(() => CollapseToLevel(ActivityGanttChartDataGrid.Tasks, level, expandedTasks, collapsedTasks));
            // Collapsing runs before expanding. The two lists never share a task, because each
            // task is placed by its own OutlineLevel.
            foreach (var task in collapsedTasks)
            {
                task.IsExpanded = false;
            }
            foreach (var task in expandedTasks)
            {
                task.IsExpanded = true;
            }
        }

        /// <summary>
        /// To Show or Hide sub tasks
        /// </summary>
        /// <param name="isExpaned"></param>
        private void ShowHideSubTasks(bool isExpaned)
        {
            // ActiveRow.Value is read directly, so this assumes the chart has an active row whose
            // task is a ProjectTask.
            var selectedRow = ActivityGanttChartDataGrid.ActiveRow.Value;
            var selectedTask = selectedRow.Task as Infragistics.Controls.Schedules.ProjectTask;

            // Only a task that has children is acted on. A summary task toggles its own expansion.
            // A non-summary task with children can only collapse, and it does so through its
            // parent.
            if (selectedTask.Tasks.Count > 0)
            {
                if (selectedTask.IsSummary)
                {
                    if (isExpaned)
                    {
                        selectedTask.IsExpanded = true;
                    }
                    else
                    {
                        selectedTask.IsExpanded = false;
                    }
                }
                else
                {
                    if (!isExpaned)
                    {
                        if (selectedTask.Parent != null)
                        {
                            selectedTask.Parent.IsExpanded = false;
                        }
                    }
                }
            }
        }

        private void HideSubtasks(Infragistics.Controls.Schedules.ProjectTask rootTask)
        {
            foreach (Infragistics.Controls.Schedules.ProjectTask task in rootTask.Tasks)
            {
                task.IsExpanded = false;
                if (task.Tasks != null && task.Tasks.Count > 0)
                {
                    ShowAllSubtasks(task);
                }
            }
        }

        private void ShowAllSubtasks(Infragistics.Controls.Schedules.ProjectTask rootTask)
        {
            foreach (Infragistics.Controls.Schedules.ProjectTask task in rootTask.Tasks)
            {
                task.IsExpanded = true;
                if (task.Tasks != null && task.Tasks.Count > 0)
                {
                    ShowAllSubtasks(task);
                }
            }
        }

        #region Grid Column Drop event
        private void Grid_ColumnDropped(object sender, ColumnDroppedEventArgs e)
        {
            try
            {
                ActivitiesViewModel objData = this.DataContext as ActivitiesViewModel;
                List<string> lstGanttChartColumnOrder = new List<string>();
                objData.GetAllActivityColumn();
                var keyedColumnCollection = ((Infragistics.Controls.Schedules.ProjectControlBase)(this.ActivityGanttChartDataGrid)).ViewProvider.Tables.FirstOrDefault().Columns;
                int i = 0;
                foreach (var item in keyedColumnCollection)
                {
                    // Grid headers are mapped back to the setting keys through the lookup's
                    // display names. The key becomes the stored ColumnValue used to find the
                    // matching column entry.
                    string columnkey = (ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Value.Name == item.HeaderText)).FirstOrDefault().Key;
                    var dropedColumn = objData.GanttChartColumnList.Where(ee => ee.ColumnValue == columnkey).FirstOrDefault();
                    // Each column found is moved to position i, following the chart's current
                    // column order. Columns the chart does not show keep their relative order
                    // after the moved ones.
                    if (dropedColumn == null) continue;
                    objData.GanttChartColumnList.Remove(dropedColumn);
                    objData.GanttChartColumnList.Insert(i, dropedColumn);
                    i++;
                }
                foreach (var item in objData.GanttChartColumnList)
                {
                    lstGanttChartColumnOrder.Add(item.ColumnValue);
                }
                // The order is saved only when the column list is non-empty, so an empty list
                // never overwrites a stored order.
                if (lstGanttChartColumnOrder.Count > 0)
                {
                    objData.SaveActivityColumnOrder(lstGanttChartColumnOrder);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion

        #region Apply filter on Gantt Chart
#if OTHER_VERSION // other version (RecordSelectedCount exists nowhere); attached nowhere
        private async void Grid_Filtered(object sender, FilteredEventArgs e)
        {
            ActivitiesViewModel objData = (ActivitiesViewModel)this.DataContext;
            await dataGrid.Dispatcher.InvokeAsync(() => CreateNewGanttFromFilterSetting());
            // The selected count is refreshed only after the filtered chart event has been
            // published.
            objData.RecordSelectedCount();
        }
#endif
        /// <summary>
        /// To create new Gantt Chart hierarchical Structure acccording to current filter data
        /// </summary>
        private void CreateNewGanttFromFilterSetting()
        {
            // Filtering works on the chart's inner table grid, found by walking the visual tree.
            // Subscribers rebuild the task hierarchy from it.
            Infragistics.Controls.Schedules.Primitives.ProjectTableGrid ganttInnerGrid = Infragistics.Windows.Utilities.GetDescendantFromType(ActivityGanttChartDataGrid, typeof(Infragistics.Controls.Schedules.Primitives.ProjectTableGrid), false) as Infragistics.Controls.Schedules.Primitives.ProjectTableGrid;
            _eventAggregator.GetEvent<ActivityFilteredEvent>().Publish(ganttInnerGrid);
        }
        /// <summary>
        /// To get current filter data as Dictionary
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, List<string>>> GetFilterSetting()
        {
            ActivitiesViewModel objData = this.DataContext as ActivitiesViewModel;
            return objData.GetFilterSetting();
        }
        /// <summary>
        /// To get Parent regenerated for Filtered data
        /// </summary>
        /// <param name="eachTask"></param>
        /// <param name="taskDict"></param>
        /// <param name="rootTask"></param>
        /// <returns>A <see cref="ProjectTask"/> which Return parent of Passed task</returns>
        private ProjectTask GetXamParentTask(ProjectTask eachTask, Dictionary<int, ProjectTask> taskDict, ProjectTask rootTask)
        {
            // Each source task id maps to exactly one rebuilt task. A hit here returns the copy
            // already made, so a parent shared by many filtered tasks is created and attached only
            // once.
            if (taskDict.ContainsKey(eachTask.Id))
            {
                return taskDict[eachTask.Id];
            }
            // A node flagged "P", or one with no flag, ends the climb. Any other flag makes the
            // parent get rebuilt first, so the ancestor chain exists before this task is attached
            // to it.
            if (eachTask.ProjectFlagNode != "P" && eachTask.ProjectFlagNode != null)
            {
                var xamParentTask = GetXamParentTask(eachTask.Parent, taskDict, rootTask);

                // The recursive call above can register ids along the parent chain, so the
                // dictionary is checked again before adding. Adding the same id twice would make
                // Dictionary.Add throw.
                if (!taskDict.ContainsKey(eachTask.Id))
                {
                    ProjectTask projectTask = new Infragistics.Controls.Schedules.ProjectTask();
                    MapProjectTaskProperties(eachTask, projectTask);
                    taskDict.Add(eachTask.Id, projectTask);
                    xamParentTask.Tasks.Add(projectTask);
                    return projectTask;
                }
                else
                {
                    return xamParentTask;
                }
            }
            else
            {
                if (!taskDict.ContainsKey(eachTask.Id))
                {
                    ProjectTask projectTask = new Infragistics.Controls.Schedules.ProjectTask();
                    MapProjectTaskProperties(eachTask, projectTask);
                    // A top-level node hangs under its rebuilt parent when one exists. Otherwise
                    // it is added directly under the supplied root.
                    if (taskDict.ContainsKey(eachTask.Parent.Id))
                    {
                        taskDict[eachTask.Parent.Id].Tasks.Add(projectTask);
                    }
                    else
                    {
                        rootTask.Tasks.Add(projectTask);
                    }
                    taskDict.Add(eachTask.Id, projectTask);
                    return projectTask;
                }
                return taskDict[eachTask.Id];
            }
        }
        /// <summary>
        /// To map the information of one Task to another
        /// </summary>
        /// <param name="eachTask"></param>
        /// <param name="taskData"></param>
        private void MapProjectTaskProperties(ProjectTask eachTask, ProjectTask taskData)
        {
            // Every field listed is copied by assignment, so reference-type fields such as the
            // resource and predecessor lists are shared with the source task. Child tasks are not
            // copied.
            taskData.TaskName = eachTask.TaskName;
            taskData.ActualStartModified = eachTask.ActualStartModified;
            taskData.ActualFinishModified = eachTask.ActualFinishModified;
            taskData.Start = eachTask.Start;
            taskData.Finish = eachTask.Finish;
            taskData.ActivityStartDate = eachTask.ActivityStartDate;
            taskData.ActivityFinishDate = eachTask.ActivityFinishDate;
            taskData.ProjectID = eachTask.ProjectID;
            taskData.TaskId = eachTask.TaskId;
            taskData.WbsID = eachTask.WbsID;
            taskData.WBSCode = eachTask.WBSCode;
            taskData.WBSName = eachTask.WBSName;
            taskData.ProjectType = eachTask.ProjectType;
            taskData.ActivityStatus = eachTask.ActivityStatus;
            taskData.ScheduledStart = eachTask.ScheduledStart;
            taskData.ScheduledFinish = eachTask.ScheduledFinish;
            taskData.ProjActualDuration = eachTask.ProjActualDuration;
            taskData.OriginalDuration = eachTask.OriginalDuration;
            taskData.ProjRemainingDuration = eachTask.ProjRemainingDuration;
            taskData.AddedBy = eachTask.AddedBy;
            taskData.DateAdded = eachTask.DateAdded;
            taskData.DurationType = eachTask.DurationType;
            taskData.PrimaryConstraint_Type = eachTask.PrimaryConstraint_Type;
            taskData.PrimaryConstraint_Date = eachTask.PrimaryConstraint_Date;
            taskData.EarlyStartDate = eachTask.EarlyStartDate;
            taskData.EarlyFinishDate = eachTask.EarlyFinishDate;
            taskData.LateStartDate = eachTask.LateStartDate;
            taskData.LateFinishDate = eachTask.LateFinishDate;
            taskData.PrimaryResourceName = eachTask.PrimaryResourceName;
            taskData.PredecessorList = eachTask.PredecessorList;
            taskData.SuccessorList = eachTask.SuccessorList;
            taskData.TotalFloat = eachTask.TotalFloat;
            taskData.FreeFloat = eachTask.FreeFloat;
            taskData.FloatPath = eachTask.FloatPath;
            taskData.ActivityCalendar = eachTask.ActivityCalendar;
            taskData.Critical = eachTask.Critical;
            taskData.ActivityResources = eachTask.ActivityResources;
            taskData.ActualLaborUnit = eachTask.ActualLaborUnit;
            taskData.ActualNonLabourUnit = eachTask.ActualNonLabourUnit;
            taskData.BaselineDuration = eachTask.BaselineDuration;
            taskData.BudgetLaborUnit = eachTask.BudgetLaborUnit;
            taskData.BudgetNonlaborUnit = eachTask.BudgetNonlaborUnit;
            taskData.AtCompletionLaborUnit = eachTask.AtCompletionLaborUnit;
            taskData.AtCompletionNonlaborUnit = eachTask.AtCompletionNonlaborUnit;
            taskData.RemainingLaborUnit = eachTask.RemainingLaborUnit;
            taskData.RemainingNonlaborUnit = eachTask.RemainingNonlaborUnit;
            taskData.BaselingLaborUnit = eachTask.BaselingLaborUnit;
            taskData.BaselingNonlaborUnit = eachTask.BaselingNonlaborUnit;
            taskData.ResourceID = eachTask.ResourceID;
            taskData.ActivityPercentCompleteType = eachTask.ActivityPercentCompleteType;
            taskData.PercentComplete = eachTask.PercentComplete;
            taskData.Completion = eachTask.Completion;
            taskData.BaselineStartDate = eachTask.BaselineStartDate;
            taskData.BaselineFinishDate = eachTask.BaselineFinishDate;
            taskData.TaskId = eachTask.TaskId;
            taskData.TaskWbsId = eachTask.TaskWbsId;
            taskData.UnitPercentComplete = eachTask.UnitPercentComplete;
            taskData.PhysicalPercentComplete = eachTask.PhysicalPercentComplete;
            taskData.SchedulePercentComplete = eachTask.SchedulePercentComplete;
            taskData.ProjectFlagNode = eachTask.ProjectFlagNode;
            taskData.ProjGUID = eachTask.ProjGUID;
            taskData.DataItem = eachTask.DataItem;
            taskData.Location = eachTask.Location;
            taskData.ProjectFileType = eachTask.ProjectFileType;
            taskData.ProjectName = eachTask.ProjectName;
            taskData.Notes = eachTask.Notes;
            taskData.UDF01_CODE = eachTask.UDF01_CODE;
            taskData.UDF01_TYPE = eachTask.UDF01_TYPE;
            taskData.UDF02_CODE = eachTask.UDF02_CODE;
            taskData.UDF02_TYPE = eachTask.UDF02_TYPE;
            taskData.UDF03_CODE = eachTask.UDF03_CODE;
            taskData.UDF03_TYPE = eachTask.UDF03_TYPE;
            taskData.UDF04_CODE = eachTask.UDF04_CODE;
            taskData.UDF04_TYPE = eachTask.UDF04_TYPE;
            taskData.UDF05_CODE = eachTask.UDF05_CODE;
            taskData.UDF05_TYPE = eachTask.UDF05_TYPE;
            taskData.UDF06_CODE = eachTask.UDF06_CODE;
            taskData.UDF06_TYPE = eachTask.UDF06_TYPE;
            taskData.UDF07_CODE = eachTask.UDF07_CODE;
            taskData.UDF07_TYPE = eachTask.UDF07_TYPE;
            taskData.UDF08_CODE = eachTask.UDF08_CODE;
            taskData.UDF08_TYPE = eachTask.UDF08_TYPE;
            taskData.UDF09_CODE = eachTask.UDF09_CODE;
            taskData.UDF09_TYPE = eachTask.UDF09_TYPE;
            taskData.UDF010_CODE = eachTask.UDF010_CODE;
            taskData.UDF010_TYPE = eachTask.UDF010_TYPE;
        }

#if OTHER_VERSION // other version (GanttColumnName, FieldFilter, LabelPresenter.AddChangeSizeHandler exist nowhere): ActivityGanttChartDataGrid_FilteringCellValueEvaluationCompleted in ActivitiesView.RowFilterEvents does this job
        /// <summary>
        /// To create Filter in Activity count based on Selected group by in activity view
        /// </summary>
        /// <param name="filterSetting"></param>
        private async void SetActivityFilter(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
        {
            try
            {
                await dataGrid.Dispatcher.InvokeAsync(() =>
                    {
                        // The size handler keeps label widths in step while filters are rebuilt.
                        // The finally block removes it on both the success path and the failure
                        // path.
                        LabelPresenter.AddChangeSizeHandler(dataGrid, LabelPresenter_changesize);
                        // Record filtering is turned off on every field layout before the saved
                        // filters are added again.
                        foreach (var fieldLayout in XamDataGrid.FieldLayouts.ToList())
                        {
                            fieldLayout.AllowRecordFiltering = false;
                        }

                        foreach (var fieldLayout in XamDataGrid.FieldLayouts.ToList())
                        {
                            foreach (var contentItem in filterSetting)
                            {
                                foreach (var field in fieldLayout.Fields.ToList())
                                {
                                    // Fields that already use multi-value filtering, and the
                                    // listed free-text and list columns, are skipped. They are not
                                    // rebuilt from the saved settings.
                                    if (field.FilterType == FieldFilterType.MultipleValues || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.NOTES].Name
                                        || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.WBSNAME].Name
                                        || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_NAME].Name
                                        || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.SuccessorList].Name
                                        || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.PredecessorList].Name
                                        || field.Name == ActivityGanttColumnParameters.columnSettingLookup[GanttColumnName.ACTIVITY_CALENDAR].Name)
                                        continue;
                                    var gridFilterColumns = dataGrid.Columns[field.Label.ToString()];

                                    LabelPresenter.AddChangeSizeHandler(dataGrid, LabelPresenter_changesize);
                                    // The first cell presenter of the column is taken as its label
                                    // presenter. A filter is added only when its StaticValue is
                                    // set and the saved key matches the field name.
                                    if (contentItem.Key.Equals(field.Name) && ((LabelPresenter)gridFilterColumns.CellValuePresenters[0]).StaticValue != null)
                                    {
                                        // Filter changes are marshalled to the grid's dispatcher,
                                        // on which this loop also runs.
                                        dataGrid.Dispatcher.Invoke(new System.Action(() =>
                                        {
                                            ((LabelPresenter)gridFilterColumns.CellValuePresenters[0]).StaticValue.IsRecordFilterApplied = false;
                                            object filterValue = null;
                                            GetFilterValuesByDataType(ref filterValue, gridFilterColumns.DataType, contentItem);
                                            FieldFilter newFilter = new FieldFilter(field, new FilterMultipleValues(filterValue));
                                            fieldLayout.RecordFilters.Add(newFilter);
                                        }));
                                    }
                                }
                            }
                        }
                    });

            }
            catch (Exception ex)
            {
                LabelPresenter.RemoveChangeSizeHandler(dataGrid, LabelPresenter_changesize);
                _logger.Log(ex.Message, Category.Exception, Priority.High);
            }
            finally
            {
                LabelPresenter.RemoveChangeSizeHandler(dataGrid, LabelPresenter_changesize);
            }
        }
#endif

        private static void GetFilterValuesByDataType(ref object filterValue, Type gridFilterColumns, KeyValuePair<string, List<string>> contentItem)
        {
            // The column's CLR type name picks the element type of the filter list. The list must
            // match the column's data type for FilterMultipleValues to compare values. Type names
            // not listed here leave filterValue null.
            switch (gridFilterColumns.Name)
            {
                case "String":
                    {
                        var filterContentItem = new List<string>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            // An empty string in the saved settings stands for an empty cell, so
                            // it becomes a null entry in the filter list.
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            filterContentItem.Add(filterContantItemValue);
                        }
                        filterValue = filterContentItem;
                        break;

                    }
                case "Double":
                    {
                        var filterContentItem = new List<double?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = 0.0;
                            // TryParse leaves a zero in value when parsing fails, so text that
                            // cannot be parsed filters on zero and is not skipped. The same holds
                            // for the other numeric cases below.
                            double.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;
                        break;
                    }
                case "Int16":
                    {
                        var filterContentItem = new List<short?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = new short();
                            short.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;
                        break;
                    }
                case "Int32":
                    {
                        var filterContentItem = new List<int?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = 0;
                            int.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;

                        break;
                    }
                // "int" is not a CLR type name. Int32 columns are handled by the "Int32" case
                // above.
                case "int":
                    {
                        var filterContentItem = new List<int?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = 0;
                            int.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;

                        break;
                    }
                case "Int64":
                    {
                        var filterContentItem = new List<long?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = 0L;
                            long.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;
                        break;
                    }
                case "Decimal":
                    {
                        var filterContentItem = new List<decimal?>();
                        foreach (string filterContantItemValue in contentItem.Value)
                        {
                            if (filterContantItemValue.Equals(string.Empty))
                            {
                                filterContentItem.Add(null);
                                continue;
                            }
                            var value = 0.0M;
                            decimal.TryParse(filterContantItemValue, out value);
                            filterContentItem.Add(value);
                        }
                        filterValue = filterContentItem;
                        break;
                    }
            }
        }
        #endregion

        #region grid Initialise Record event
        /// <summary>
        /// Method to Intialise Record event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeRecord(object sender, InitializeRecordEventArgs e)
        {
            // Each record is toggled as it is initialized, so a record that was collapsed opens
            // and one that was open closes.
            XamDataGrid.ExecuteCommand(DataPresenterCommands.ToggleRecordIsExpanded, e.Record);
        }
        #endregion

        #region grid assigned filed layout event
        /// <summary>
        /// Method to assign Nested Grid to the Expanded row in Master detail grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGrid_AssigningFieldLayoutToItem(object sender, AssigningFieldLayoutToItemEventArgs e)
        {
            // Top-level records use the "master" layout and child records use the "nested" layout.
            // The master layout is also kept for later use.
            if (e.ParentExpandableFieldRecord == null) // if parent record is null i.e. it is master record
            {
                e.FieldLayout = (XamDataGrid).FieldLayouts["master"];
                _masterFieldLayout = e.FieldLayout;
            }
            else // make second level record is child
            {
                e.FieldLayout = (XamDataGrid).FieldLayouts["nested"];
            }
        }
        #endregion

        #region Grid record expanded event
        /// <summary>
        /// Method to change the column width of master grid after expand the nested grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamDataGrid_RecordExpanded(object sender, RecordExpandedEventArgs e)
        {

            foreach (var masterrecord in XamDataGrid.Records)
            {
                var record = (DataRecord)masterrecord;
                foreach (var childrecord in record.ChildRecords)
                {
                    (childrecord as Record).DataPresenter.Width = record.Cells[0].DataPresenter.Width;
                }
            }
        }
        #endregion

        #region In Grid change the columns width
        /// <summary>
        /// Method to set the Master Column Lebel width of Master Grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelPresenter_changesize(object sender, SizeChangedEventArgs e)
        {
            LabelPresenter lpr = sender as LabelPresenter;
            if (lpr == null)
            {
                return;
            }
            // The label width is written back only when it differs from the rendered width by more
            // than one unit. Writing the width can raise another size change, so this tolerance
            // stops the handler from re-entering on sub-pixel rounding. For example, a stored
            // 120.0 against an actual 120.6 gives 0.6 and is left alone; against 125 it gives 5
            // and is replaced.
            var t = Math.Abs(lpr.Field.Settings.LabelWidth - lpr.ActualWidth);
            if (t <= 1)
            {
                return;
            }
            lpr.Field.Settings.LabelWidth = lpr.ActualWidth;
        }
        #endregion

        #region Mouse Left Button Down
        /// <summary>
        /// Method to set the boolean to true for Mouse Left BUtton Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActivityGanttChartDataGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsActivityActiveCellChanged = true;
        }
        #endregion

        #region Print ActiveCellChanged
        /// <summary>
        /// Method to get the UltraGanttViewPrintDocument sender and set the page setup settings,column visibility as per
        /// user requirement and visibility of Gantt,Grids or Both
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDocument_InitializeGanttView(object sender, Infragistics.Win.UltraWinGanttView.Printing.InitializeGanttViewEventArgs e)
        {
            // Isweek is set on every print initialization, before the timeline headers are built.
            Isweek = true;
            UltraGanttViewPrintDocument doc = sender as UltraGanttViewPrintDocument;
            // The header handler is attached to the print control on each initialization.
            e.Control.TimelineColumnHeaderInitializing += new Infragistics.Win.UltraWinSchedule.ColumnHeaderInitializingHandler(Control_TimelineColumnHeaderInitializing);
            // FixHeight positioning gives tasks a fixed row height on the printed timeline.
            e.Control.TimelineSettings.TaskPositioning = Infragistics.Win.UltraWinGanttView.TimelineTaskPositioning.FixHeight;
            SetPageSetupSetting(doc);
            PrintManager printmanager = new PrintManager();
            printmanager.GetVisibleColumnKeys(ActivityGanttChartDataGrid);

            // Without a page setup model, the print manager's defaults decide whether the grid and
            // the timeline are printed.
            if (pageSetUpModel != null)
            {
                printmanager.IsGridVisible = pageSetUpModel.ActivityTable;
                printmanager.IsTimelineVisible = pageSetUpModel.GanttChart;
            }

            if (printmanager.IsGridVisible)
            {
                var taskColumnSettingsCollection = e.Control.GridSettings.ColumnSettings;
                // This reads pageSetUpModel without the null check used above, so printing the
                // grid needs a page setup model. When all columns are not requested, every column
                // is hidden and then only the chart's visible columns are shown.
                if (!pageSetUpModel.AllColumns)
                {
                    foreach (KeyValuePair<string, Infragistics.Win.UltraWinGanttView.TaskColumnSettings> column in taskColumnSettingsCollection)
                    {
                        column.Value.Visible = Infragistics.Win.DefaultableBoolean.False;
                    }

                    foreach (var item in printmanager.VisibleColumns)
                    {
                        // The activity-name column maps to the print control's Name task field,
                        // because its key differs from the grid header text.
                        if (item.Equals(ActivityGanttColumnParameters.columnSettingLookup["ACTIVITY_NAME"].Name))
                        {
                            taskColumnSettingsCollection[Infragistics.Win.UltraWinSchedule.TaskField.Name].Visible = Infragistics.Win.DefaultableBoolean.True;
                        }
                        if (taskColumnSettingsCollection.ContainsKey(item))
                        {
                            taskColumnSettingsCollection[item].Visible = Infragistics.Win.DefaultableBoolean.True;
                        }
                    }
                }
            }

            // Printing both areas needs both flags set. When neither is set, DisplayAreas keeps
            // the control's own value.
            if (printmanager.IsGridVisible && printmanager.IsTimelineVisible)
            {
                e.Control.DisplayAreas = Infragistics.Win.UltraWinGanttView.DisplayAreas.Both;
            }
            else if (printmanager.IsGridVisible)
            {
                e.Control.DisplayAreas = Infragistics.Win.UltraWinGanttView.DisplayAreas.Grid;
            }
            else if (printmanager.IsTimelineVisible)
            {
                e.Control.DisplayAreas = Infragistics.Win.UltraWinGanttView.DisplayAreas.Timeline;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
