/*
 * Rebuilds the read-only columns of the predecessor, successor and resource grids from a
 * visibility list, and sets the timescale bands and date format of the two Gantt controls,
 * ActivityGanttChartDataGrid and GanttBeforeFilter. Each grid method does the same steps in order.
 * It clears the first field layout and adds one field per list key that maps to a header. If the
 * grid has no data yet, it fills the grid from the active Gantt row. It then applies the view
 * model's activity date format. All control changes are queued with Dispatcher.BeginInvoke and
 * awaited, so a later step runs only after the queued work has finished on the UI thread.
 */
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Menus;
using RenneBex.Modules.Activities.Resources;
using RenneBex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// apply visibility rules to Predecessor columns 
        /// </summary>
        /// <param name="columnsVisibilityList">ColumnsVisibilityList</param>
        private async void ApplyPredecessorColumnsVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            // Any exception in the body is caught and discarded by the empty catch below. The grid
            // is left in whatever state it had reached, and the caller of this async void method
            // gets no signal.
            try
            {
                ActivitiesViewModel _viewModel = DataContext as ActivitiesViewModel;
                // The list is kept on the instance, and the queued lambda below iterates this
                // field rather than the parameter. This method does not null-check it, so a null
                // list throws at Count and the catch ends the call before any column is touched.
                this.predeseccorColumnsVisibilityList = columnsVisibilityList;
                // The jump button is usable only when at least one column is configured and the
                // grid already has a data source. An empty list, or a grid that has not been
                // filled yet, leaves it disabled.
                if (this.predeseccorColumnsVisibilityList.Count > 0 && this.DataGridPredecessors.DataSource != null)
                {
                    this.PredecessorsJump_button.IsEnabled = true;
                }
                else
                {
                    this.PredecessorsJump_button.IsEnabled = false;
                }

                // Only the first field layout is rebuilt. The null test guards both the rebuild
                // and the date-format step that follows it.
                FieldLayout mainFieldLayout = this.DataGridPredecessors.FieldLayouts[0];
                   
                if (mainFieldLayout != null)
                {
                    // Awaiting the dispatcher operation makes the date-format step below run only
                    // after the fields have been rebuilt, so it sees the new layout.
                    await Dispatcher.BeginInvoke(new Action(() =>
                   {
                       // Clearing first means the grid ends up with exactly the listed columns, in
                       // the dictionary's enumeration order. Only the keys of the list are read;
                       // its string values are not used here.
                       this.DataGridPredecessors.FieldLayouts[0].Fields.Clear();
                       foreach (KeyValuePair<string, string> item in this.predeseccorColumnsVisibilityList)
                       {
                           // A key that maps to no header is skipped, so it gets no column. The
                           // same key is expected to exist in columnSettingLookup, because its
                           // setting's Name becomes the column label.
                           string header = GetPredecessorSuccessorKeyFromHeader(item.Key);
                           KeyValuePair<string, ColumnSetting> columns = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();
                           if (header != null)
                           {

                               // The Critical and Driving columns are matched by their display
                               // name. They get a TextField with a PreConvertor and are edited as
                               // Boolean through XamCheckEditor, so they render as read-only check
                               // boxes.
                               if (columns.Value.Name == ResourceStrings.Succ_Pred_Critical || columns.Value.Name == ResourceStrings.Succ_Pred_Driving)
                               {
                                   PreConvertor convert = new PreConvertor();
                                   Field field = new TextField()
                                   {
                                       Name = header,
                                       Label = columns.Value.Name,
                                       Converter = convert,
                                       IsReadOnly = true
                                   };
                                   field.Settings.EditAsType = typeof(System.Boolean);
                                   field.Settings.EditorType = typeof(XamCheckEditor);
                                   this.DataGridPredecessors.FieldLayouts[0].Fields.Add(field);

                               }
                               else
                               {
                                   // Every other column is a plain read-only field, named by the
                                   // mapped header and labelled with the setting's Name.
                                   Field field = new Field();
                                   field.IsReadOnly = true;
                                   field.Name = header;
                                   field.Label = columns.Value.Name;
                                   this.DataGridPredecessors.FieldLayouts[0].Fields.Add(field);
                               }
                           }
                       }

                       // When the grid was shown before it had data, it is filled now from the
                       // Gantt's active row. A grid that already has a data source keeps it, and
                       // only its columns change.
                       if (this.DataGridPredecessors.DataSource == null && this.ActivityGanttChartDataGrid.ActiveRow != null)
                       {
                           GanttGridRow ganttGridRow = this.ActivityGanttChartDataGrid.ActiveRow.Value;

                           this.PopulatePredSuccessorResourceGrid(_viewModel, ganttGridRow);
                       }
                   }));

                    // The activity date format is fetched again on each call, so the date columns
                    // of the rebuilt layout pick up the current setting.
                    Dictionary<string, string> dictionary = _viewModel.GetGanttDisplayFormatSetting(Types.ActivityDateFormat);
                    this.ChangePredecessorGridDateFormat(dictionary);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// apply visibility rules to Successor columns 
        /// </summary>
        /// <param name="columnsVisibilityList">ColumnsVisibilityList</param>
        private async void ApplySuccessorColumnsVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            // Works like the predecessor version, but also handles a null or empty list inside the
            // queued work. Exceptions are discarded the same way.
            try
            {
                ActivitiesViewModel _viewModel = DataContext as ActivitiesViewModel;
                this.successorColumnsVisibilityList = columnsVisibilityList;
                // This is the first decision on the jump button; the queued lambda below may still
                // turn it off when the list is null or empty.
                if (this.successorColumnsVisibilityList.Count > 0 && this.DataGridSuccessors.DataSource != null)
                {
                    this.SuccessorsJump_button.IsEnabled = true;
                }
                else
                {
                    this.SuccessorsJump_button.IsEnabled = false;
                }

                FieldLayout mainFieldLayout = this.DataGridSuccessors.FieldLayouts[0];
                   
                if (mainFieldLayout != null)
                {
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.DataGridSuccessors.FieldLayouts[0].Fields.Clear();
                        // A null list leaves the grid with no columns. Its data source is also
                        // cleared and the jump button disabled.
                        if (columnsVisibilityList != null)
                        {
                            if (columnsVisibilityList.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> item in columnsVisibilityList)
                                {
                                    string header = GetPredecessorSuccessorKeyFromHeader(item.Key);
                                    KeyValuePair<string, ColumnSetting> columns = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();
                                    if (header != null)
                                    {


                                        if (columns.Value.Name == ResourceStrings.Succ_Pred_Critical || columns.Value.Name == ResourceStrings.Succ_Pred_Driving)
                                        {
                                            PreConvertor convert = new PreConvertor();
                                            Field field = new TextField()
                                            {
                                                Name = header,
                                                Label = columns.Value.Name,
                                                Converter = convert,
                                                IsReadOnly = true
                                            };

                                            field.Settings.EditAsType = typeof(System.Boolean);
                                            field.Settings.EditorType = typeof(XamCheckEditor);
                                            this.DataGridSuccessors.FieldLayouts[0].Fields.Add(field);
                                        }
                                        else
                                        {
                                            Field field = new Field();
                                            field.IsReadOnly = true;
                                            field.Name = header;
                                            field.Label = columns.Value.Name;
                                            this.DataGridSuccessors.FieldLayouts[0].Fields.Add(field);
                                        }
                                    }
                                }
                                if (this.DataGridSuccessors.DataSource == null && this.ActivityGanttChartDataGrid.ActiveRow != null)
                                {
                                    GanttGridRow ganttGridRow = this.ActivityGanttChartDataGrid.ActiveRow.Value;

                                    this.PopulatePredSuccessorResourceGrid(_viewModel, ganttGridRow);
                                }
                            }
                            else
                            {
                                // This return leaves only the lambda, not the method, so the
                                // date-format step below still runs. For example, an empty list
                                // ends with no fields, a null DataSource, a disabled button, and a
                                // date format applied to the empty layout.
                                this.DataGridSuccessors.DataSource = null;
                                this.SuccessorsJump_button.IsEnabled = false;
                                return;
                            }
                        }
                        else
                        {
                            this.DataGridSuccessors.DataSource = null;
                            this.SuccessorsJump_button.IsEnabled = false;
                        }
                    }));

                    Dictionary<string, string> dictionary = _viewModel.GetGanttDisplayFormatSetting(Types.ActivityDateFormat);
                    this.ChangeSuccessorGridDateFormat(dictionary);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// apply visibility rules to resoruce columns 
        /// </summary>
        /// <param name="columnsVisibilityList">ColumnsVisibilityList</param>
        private async void ApplyResourceColumnsVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            // Same rebuild as the successor method, but it uses the resource header and column
            // mappings. It has no check-box columns and no jump button.
            try
            {
                ActivitiesViewModel _viewModel = DataContext as ActivitiesViewModel;

                FieldLayout mainFieldLayout = this.DataGridResources.FieldLayouts[0];
               
                if (mainFieldLayout != null)
                {
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.DataGridResources.FieldLayouts[0].Fields.Clear();
                        if (columnsVisibilityList != null)
                        {
                            if (columnsVisibilityList.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> item in columnsVisibilityList)
                                {
                                    // A key is skipped when GetResourcesKeyFromHeader returns
                                    // null. It is expected to be present in
                                    // ResourceColumnParameters.columnSettingLookup so that its
                                    // Name can label the field.
                                    string header = GetResourcesKeyFromHeader(item.Key);
                                    KeyValuePair<string, ColumnSetting> columns = ResourceColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();
                                    if (header != null)
                                    {
                                        Field field = new Field();
                                        field.IsReadOnly = true;
                                        field.Name = header;
                                        field.Label = columns.Value.Name;
                                        this.DataGridResources.FieldLayouts[0].Fields.Add(field);
                                    }
                                }

                                if (this.DataGridResources.DataSource == null && this.ActivityGanttChartDataGrid.ActiveRow != null)
                                {
                                    GanttGridRow ganttGridRow = this.ActivityGanttChartDataGrid.ActiveRow.Value;
                                    this.PopulatePredSuccessorResourceGrid(_viewModel, ganttGridRow);
                                }
                            }
                            else
                            {
                                // As with successors, this return exits only the queued lambda.
                                // ChangeResourcesGridDateFormat is still called afterwards.
                                this.DataGridResources.DataSource = null;
                                return;
                            }
                        }
                        else
                        {
                            this.DataGridResources.DataSource = null;
                        }
                    }));

                    Dictionary<string, string> dictionary = _viewModel.GetGanttDisplayFormatSetting(Types.ActivityDateFormat);
                    this.ChangeResourcesGridDateFormat(dictionary);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets Timescale bands on mapped gantt 
        /// </summary>
        /// <param name="dictionary">timescale band dictionary</param>
        public async void RefreshTimescaleBands(Dictionary<string, string> dictionary)
        {
            // Queues a call to SetTimescaleBandUnits, which queues its own work again. Since that
            // method is async void, this await completes once the inner call reaches its own
            // await, not when the bands are actually changed.
            await Dispatcher.BeginInvoke(new Action(() => this.SetTimescaleBandUnits(dictionary)));
        }

        /// <summary>
        /// Sets Timescale bands on mapped gantt 
        /// </summary>
        /// <param name="dictionary">timescale band dictionary</param>
        public async void SetTimescaleBandUnits(Dictionary<string, string> dictionary)
        {
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (dictionary != null)
                {
                    foreach (KeyValuePair<string, string> item in dictionary)
                    {
                        // Each entry maps a band index (key) to a TimescaleUnit name (value). Both
                        // parses ignore failure and leave their variable at its default.
                        Int32 k;
                        TimescaleUnit v;
                        Int32.TryParse(item.Key, out k);
                        Enum.TryParse(item.Value, out v);
                        // Only indexes 0 and 1 are applied, and to both Gantt controls alike,
                        // which keeps the two timescales in step. For example, "1" → "Days" sets
                        // band 1 to Days on both, "2" is ignored, and a non-numeric key parses to
                        // 0 and so changes band 0.
                        if (k == 0)
                        {
                            ((Timescale)this.ActivityGanttChartDataGrid.TimescaleResolved).Bands[k].Unit = v;
                            ((Timescale)this.GanttBeforeFilter.TimescaleResolved).Bands[k].Unit = v;

                        }
                        else if (k == 1)
                        {
                            ((Timescale)this.ActivityGanttChartDataGrid.TimescaleResolved).Bands[k].Unit = v;
                            ((Timescale)this.GanttBeforeFilter.TimescaleResolved).Bands[k].Unit = v;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Function to change Dateformat for Bands on Mapped gantt
        /// </summary>
        /// <param name="dictionary">Format Dictionary</param>
        public async void ChangeTimescaleBandDisplayFormat(Dictionary<string, string> dictionary)
        {
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (dictionary != null)
                {
                    // Only the main Gantt's resolved timescale is read and edited. The same object
                    // is then handed to both controls below.
                    Timescale timescale = this.ActivityGanttChartDataGrid.TimescaleResolved as Timescale;
                    // Formats are written only when the timescale has bands; the view settings
                    // below are replaced either way.
                    if (timescale.Bands.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in dictionary)
                        {
                            Int32 k;
                            // The key picks the band as in SetTimescaleBandUnits. For example, "1"
                            // → "MMM yyyy" sets band 1's DisplayFormat, and keys other than 0 and
                            // 1 are skipped.
                            Int32.TryParse(item.Key, out k);
                            if (k == 0)
                            {
                                timescale.Bands[0].DisplayFormat = item.Value.ToString();
                            }
                            else if (k == 1)
                            {
                                timescale.Bands[1].DisplayFormat = item.Value.ToString();
                            }
                        }
                    }
                    // Each control gets a new ProjectViewSettings object holding only the
                    // timescale. Nothing else from the previous settings object is carried over,
                    // and both controls share the one Timescale instance.
                    this.ActivityGanttChartDataGrid.ViewSettings = new ProjectViewSettings();
                    this.ActivityGanttChartDataGrid.ViewSettings.Timescale = timescale;
                   
                    this.GanttBeforeFilter.ViewSettings = new ProjectViewSettings();
                    this.GanttBeforeFilter.ViewSettings.Timescale  = timescale;
                }
            }));
        }

        /// <summary>
        /// Function to change Dateformat for the activity gantt charts
        /// </summary>
        /// <param name="dateFormatDictionary">DateFormats</param>
        public async void ChangeGanttDateFormat(Dictionary<string, string> dateFormatDictionary)
        {
            // The format is captured by both lambdas. The first queued step sets it and the second
            // reads it, and the awaits keep those steps in order.
            string dateFormat = null;
            await Dispatcher.BeginInvoke(new Action(() =>
           {
               // The key is matched exactly as written. If it is missing, FirstOrDefault gives a
               // pair with a null Value, so dateFormat stays null and nothing is changed.
               var pair= dateFormatDictionary.Where(ee => ee.Key == "ActivityDateFromatKey").FirstOrDefault();
               if (!string.IsNullOrEmpty(pair.Value))
               {
                   dateFormat = pair.Value;
               }
           }));

            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!string.IsNullOrEmpty(dateFormat))
                {
                    // A single new ProjectSettings holding only DateStringFormat is shared by both
                    // projects. A Gantt with no Project is skipped rather than given settings.
                    ProjectSettings projSettings = new ProjectSettings();
                    projSettings.DateStringFormat = dateFormat;
                    if (this.ActivityGanttChartDataGrid.Project != null)
                    {
                        this.ActivityGanttChartDataGrid.Project.Settings = projSettings;
                    }
                    if (this.GanttBeforeFilter.Project != null)
                    {
                        this.GanttBeforeFilter.Project.Settings = projSettings;
                    }
                }
            }));
        }
    }
}
