#region Directives

using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using RenneBex.Business;
using RenneBex.Infrastructure;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using RenneBex.Modules.Activities.Menus;

#endregion

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView
    {
        #region Event Handlers
        #region General
        private void ResetDateFormatWithPredecessorGrid(Dictionary<string, string> dateFormatDictionary)
        {
            FieldLayout fieldLayout = DataGridPredecessors.FieldLayouts.FirstOrDefault();
            // Only the first entry's value is used, whatever its key. An empty dictionary yields
            // the default pair, so the format is null.
            string dateFormat = dateFormatDictionary.FirstOrDefault().Value;
            if (fieldLayout != null)
            {
                FieldCollection fields = fieldLayout.Fields;
                foreach (Field field in fields)
                {
                    // The column name is looked up by key on every iteration. If a key is absent
                    // from the lookup, its value is null and that branch matches no named field.
                    if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "FINISH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_FINSIH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_FINSIH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                }
            }
        }

        private async void ChangePredecessorGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            if (dateFormatDictionary != null)
            {
                // Field layouts belong to the UI thread, so the update is queued on the
                // dispatcher. Awaiting the operation resumes only after the reset has run.
                await Dispatcher.BeginInvoke((Action)(() => ResetDateFormatWithPredecessorGrid(dateFormatDictionary)));
            }
        }
        private void ResetDateFormatWithSuccessorGrid(Dictionary<string, string> dateFormatDictionary)
        {


            FieldLayout fieldLayout = DataGridSuccessors.FieldLayouts.FirstOrDefault();
            string dateFormat = dateFormatDictionary.FirstOrDefault().Value;
            if (fieldLayout != null)
            {
                FieldCollection fields = fieldLayout.Fields;
                foreach (Field field in fields)
                {
                    if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "FINISH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_FINSIH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                    else if (field.Name == PredecessorSuccessorHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_FINSIH").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                }
            }
        }
        private async void ChangeSuccessorGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            if (dateFormatDictionary != null)
            {
                Action Func = null;
                Func = () => ResetDateFormatWithSuccessorGrid(dateFormatDictionary);
                await Dispatcher.BeginInvoke(Func);
            }
        }
        private void ResetDateFormatWithResourcesGrid(Dictionary<string, string> dateFormatDictionary)
        {
            FieldLayout fieldLayout = DataGridResources.FieldLayouts.FirstOrDefault();
            string dateFormat = dateFormatDictionary.FirstOrDefault().Value;
            if (fieldLayout != null)
            {
                FieldCollection fields = fieldLayout.Fields;
                foreach (Field field in fields)
                {
                    // Only the resource start column is date-formatted in this grid.
                    if (field.Name == ResourcesHeaderMapping.columnHeaderLookup.Where(t => t.Key == "RESOURCE_START").FirstOrDefault().Value)
                    {
                        field.Format = dateFormat;
                    }
                }
            }
        }
        private async void ChangeResourcesGridDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            if (dateFormatDictionary != null)
            {
                await Dispatcher.BeginInvoke((Action)(() => ResetDateFormatWithResourcesGrid(dateFormatDictionary)));
            }
        }
        private void ResetDapDateFormatsInTimescaleTooltip(Dictionary<string, string> displayDateFormat)
        {
            Timescale ganttTimescale = ActivityGanttChartDataGrid.TimescaleResolved as Timescale;
            if (ganttTimescale.Bands.Count > 0)
            {
                // The tooltip format is taken by this specific key, not by position. If the key is
                // absent, the bands receive a null format.
                KeyValuePair<string, string> hashEntry = displayDateFormat.Where(ee => ee.Key == "ActivityDateFromatKey").FirstOrDefault();

                // The first two bands share the same tooltip format.
                ganttTimescale.Bands[0].ToolTipFormat = hashEntry.Value;
                ganttTimescale.Bands[1].ToolTipFormat = hashEntry.Value;
            }

            // A fresh settings object replaces the current one. Any other view settings on this
            // chart return to their defaults, and only the timescale is carried over.
            ActivityGanttChartDataGrid.ViewSettings = new ProjectViewSettings();
            ActivityGanttChartDataGrid.ViewSettings.Timescale = ganttTimescale;

            // The pre-filter chart is given the same timescale instance, so both charts show
            // identical tooltip formats.
            GanttBeforeFilter.ViewSettings = new ProjectViewSettings();
            GanttBeforeFilter.ViewSettings.Timescale = ganttTimescale;
        }
        private async void ChangeTimescaleToolTipDateFormat(Dictionary<string, string> displayDateFormat)
        {
            // This check also rejects an empty dictionary, unlike the grid variants, which accept
            // an empty one.
            if (displayDateFormat != null && displayDateFormat.Count > 0)
            {
                await Dispatcher.BeginInvoke((Action)(() => ResetDapDateFormatsInTimescaleTooltip(displayDateFormat)));
            }
        }
        private async void ChangeDateFormatBasedOnDapDateFormatAsync(Dictionary<string, string> dateFormatDictionary)
        {
            if (dateFormatDictionary != null && dateFormatDictionary.Count > 0)
            {
                string dateFormat = "";
                // The first dictionary value is read on a thread-pool thread. The await completes
                // before the dispatch below, so the activities grid always receives the assigned
                // value and never the empty initial string.
                await Task.Run(() =>
                {
                    dateFormat = dateFormatDictionary.FirstOrDefault().Value;
                });
                await Dispatcher.BeginInvoke((Action)(() => ChangeGanttDateFormat(dateFormatDictionary)));
                // These calls are async void and not awaited. Each queues its own dispatcher
                // operation and returns at once, so execution continues to the resource assignment
                // before those grids are updated.
                ChangePredecessorGridDateFormat(dateFormatDictionary);
                ChangeSuccessorGridDateFormat(dateFormatDictionary);
                ChangeResourcesGridDateFormat(dateFormatDictionary);
                ChangeTimescaleToolTipDateFormat(dateFormatDictionary);
                // The milestone format goes into application-wide resources. Anything bound to
                // this key anywhere in the application picks up the new format, not just this
                // view.
                Application.Current.Resources["MilestoneDateFormat"] = dateFormat;
            }
        }

        private async void ClearActivitesGridAsync(String Wbs)
        {
            // The chart data is cleared before the default WBS event is published. Subscribers to
            // that event therefore see an emptied chart.
            ClearActivityGanttData(true);
            _eventAggregator.GetEvent<DefaultWBSGanttEvent>().Publish(Wbs);
            // Grouping is cleared synchronously. The dispatched pass below then removes any
            // columns the business layer reports as grouped.
            dataGrid.GroupBySettings.GroupByColumns.Clear();
#if OTHER_VERSION // _activitiesBusiness exists nowhere; the group-by columns are cleared just above
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                // The collection is re-read after the clear has been queued, so only columns that
                // are still grouped at that point are removed.
                List<String> columnList = _activitiesBusiness.GroupByColumnCollection(dataGrid.Columns);
                if (columnList.Count > 0)
                {
                    foreach (String columnName in columnList)
                    {
                        // A name returned by the business layer is used as a column key here, so
                        // it must match a column in this grid.
                        Column column = this.dataGrid.Columns[columnName] as Column;
                        if (dataGrid.GroupBySettings.GroupByColumns.Contains(column))
                        {
                            dataGrid.GroupBySettings.GroupByColumns.Remove(column);
                        }
                    }
                }
            }));
#endif

        }
        #endregion
        #endregion
    }
}
