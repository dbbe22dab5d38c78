using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Infragistics.Collections;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Reporting;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Resources;
using Prism.Logging;
using DataRecord = Infragistics.Windows.DataPresenter.DataRecord;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesView
    {
        #region Implementation : Print & Preview event

#if OTHER_VERSION // other version (ReportSettingFramework, DetailsView exist nowhere); called nowhere
        /// <summary>
        /// Called when print is clicked
        /// </summary>
        private async void ReportSettingFramework_Print()
        {
            // Printing needs at least one task under the root; with none, a no-data message is
            // shown instead of an empty report.
            if (ActivityGanttChartDataGrid.Project.RootTask.Tasks.Count > 0)
            {
                // The 50 ms delay lets the UI settle before the report is built; the continuation
                // runs on the UI thread's synchronization context because it touches WPF controls
                // and must not run on a pool thread.
                await Task.Delay(50).ContinueWith(
                    t =>
                    {
                        PageSetUpModel printmodel = ReportSettingFramework.Model as PageSetUpModel;

                        // The first record is made active before the grid is converted and
                        // embedded in the report.
                        DetailsView.ActiveRecord = DetailsView.Records.FirstOrDefault() as DataRecord;

                        ConvertGanttDataToXamDataGrid();

                        Report report = new Report();

                        EmbeddedVisualReportSection gridSection = new EmbeddedVisualReportSection(this.XamDataGrid);

                        report.Sections.Add(gridSection);

                        // The model stores orientation as a string, so it is compared with the
                        // enum's name; any other value, null included, gives portrait.
                        if (printmodel.Orientation == PageOrientation.Landscape.ToString())
                        {
                            report.ReportSettings.PageOrientation = PageOrientation.Landscape;
                        }
                        else
                        {
                            report.ReportSettings.PageOrientation = PageOrientation.Portrait;
                        }

                        // An explicit page template wins; otherwise a template is built from the
                        // header text, and with neither the report keeps its default header
                        // template.
                        if (printmodel.PageHeaderTemplate != null)
                        {
                            report.PageHeaderTemplate = printmodel.PageHeaderTemplate;
                        }
                        else if (printmodel.Header != null)
                        {
                            DataTemplate template = ActivitiesView.SetDataTemplateforPreview(printmodel.Header);

                            report.PageHeaderTemplate = template;
                        }

                        // Same precedence as the header: explicit footer template first, then one
                        // built from the footer text.
                        if (printmodel.PageFooterTemplate != null)
                        {
                            report.PageFooterTemplate = printmodel.PageFooterTemplate;
                        }
                        else if (printmodel.Footer != null)
                        {
                            DataTemplate template = ActivitiesView.SetDataTemplateforPreview(printmodel.Footer);
                            report.PageFooterTemplate = template;
                        }

                        report.PageHeader = printmodel.Header;

                        report.PageFooter = printmodel.Footer;

                        // Thickness takes left, top, right, bottom, so the model's margins are
                        // passed in that order.
                        report.ReportSettings.Margin = new Thickness(printmodel.MarginLeft, printmodel.MarginTop, printmodel.MarginRight, printmodel.MarginBottom);

                        // Preview
                        this.XamReportPreviewViewReport.GeneratePreview(report, false, false);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_Print, ResourceStrings.MessageBox_NoData_Print_MessageText, MessageBoxButtons.OK);
            }
        }
#endif

#if OTHER_VERSION // other version of the print preview (PrintPreviewActivitiesGantt in ActivitiesView.PrintAndExport does this job); called nowhere
        /// <summary>
        /// Builds the report of the activity table with the given page settings and shows its preview
        /// </summary>
        /// <param name="pageSetUpModel">The page settings of the report</param>
        private async void PreviewReport(PageSetUpModel pageSetUpModel)
        {
            this.ConvertGanttDataToXamDataGrid();

            // Same delay and UI-thread continuation as in print: the grid conversion above is done
            // first, so the report section embeds the already converted grid.
            await Task.Delay(50).ContinueWith(
                t =>
                {
                    Report report = new Report();

                    EmbeddedVisualReportSection gridSection = new EmbeddedVisualReportSection(this.XamDataGrid);

                    report.Sections.Add(gridSection);

                    // Orientation is matched by enum name as in print; anything but "Landscape"
                    // gives portrait.
                    if (pageSetUpModel.Orientation == PageOrientation.Landscape.ToString())
                    {
                        report.ReportSettings.PageOrientation = PageOrientation.Landscape;
                    }
                    else
                    {
                        report.ReportSettings.PageOrientation = PageOrientation.Portrait;
                    }

                    if (pageSetUpModel.PageHeaderTemplate != null)
                    {
                        report.PageHeaderTemplate = pageSetUpModel.PageHeaderTemplate;
                    }
                    else if (pageSetUpModel.Header != null)
                    {
                        DataTemplate template = ActivitiesView.SetDataTemplateforPreview(pageSetUpModel.Header);
                        report.PageHeaderTemplate = template;
                    }

                    if (pageSetUpModel.PageFooterTemplate != null)
                    {
                        report.PageFooterTemplate = pageSetUpModel.PageFooterTemplate;
                    }
                    else if (pageSetUpModel.Footer != null)
                    {
                        DataTemplate template = ActivitiesView.SetDataTemplateforPreview(pageSetUpModel.Footer);
                        report.PageFooterTemplate = template;
                    }

                    report.PageHeader = pageSetUpModel.Header;
                    report.PageFooter = pageSetUpModel.Footer;

                    report.ReportSettings.Margin = new Thickness(pageSetUpModel.MarginLeft, pageSetUpModel.MarginTop, pageSetUpModel.MarginRight, pageSetUpModel.MarginBottom);

                    // Preview
                    this.XamReportPreviewViewReport.GeneratePreview(report, false, false);
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }
#endif

        #endregion

        #region Set GanttChart Grid Columns

        /// <summary>
        /// This function is used to Set GanttChart Grid Column Visibility When Choose Columns 
        /// </summary>
        /// <param name="columnsVisibilityList">The visible columns of the activity view</param>
        private async void SetGanttChartColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            try
            {
                ProjectTable table = ActivityGanttChartDataGrid.ViewProvider.Tables.FirstOrDefault();

                KeyedObservableCollection<ProjectColumn, string> columnCollection = table.Columns;

                // Both the chart's table and the table of GanttBeforeFilter are cleared and then
                // given the same columns, so the two stay in step; with an empty or null list both
                // end up with no columns.
                columnCollection.Clear();
                ((ProjectTable)((ProjectControlBase)((this.GanttBeforeFilter))).ViewProvider.Tables.FirstOrDefault()).Columns.Clear();

                List<ProjectColumn> projectColumnList = new List<ProjectColumn>();

                // Only the key lookup runs off the UI thread; the list it fills is read after the
                // await, and the ProjectColumn objects are then added to the UI collections back
                // on the UI thread.
                Task t = Task.Run(() =>
                {
                    if (columnsVisibilityList != null)
                    {
                        foreach (KeyValuePair<string, string> item in columnsVisibilityList)
                        {
                            string key = GetColumnKeyFromHeader(item.Key);

                            // When the header has no entry in the lookup, FirstOrDefault returns a
                            // default pair whose Value is null, so reading Name below would throw;
                            // any exception in this method is only logged.
                            KeyValuePair<string, ColumnSetting> columnDetails = ActivityGanttColumnParameters.columnSettingLookup.Where(t1 => t1.Key.Equals((item).Key)).FirstOrDefault();

                            // Headers with no known column key are skipped, so the grid shows only
                            // the recognized columns, in the dictionary's order.
                            if (key != null)
                            {
                                var columnValue = new ProjectColumn { Key = key, HeaderText = columnDetails.Value.Name };
                                projectColumnList.Add(columnValue);
                            }
                        }
                    }
                });
                await t;

                if (projectColumnList.Count > 0)
                {
                    foreach (var projectColumn in projectColumnList)
                    {
                        columnCollection.Add(projectColumn);
                        ((ProjectTable)((ProjectControlBase)((this.GanttBeforeFilter))).ViewProvider.Tables.FirstOrDefault()).Columns.Add(projectColumn);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown because an async void method has no caller
                // to observe them.
                _logger.Log(ex.Message + Environment.NewLine + "StackTrace : - ActivitiesView - SetGanttChartColumnVisibility function" + ex.StackTrace, Category.Exception, Priority.High);
            }
        }

        #endregion

        #region Populate Predecessor / Successor

#if OTHER_VERSION // other version (_viewModel exists nowhere); called nowhere
        /// <summary>
        /// This function is used to populate predecessor successor in Predecessor tab
        /// </summary>
        /// <param name="columnsVisibilityList">The visible columns of the predecessor / successor grid</param>
        private void PopulatePredecessorSuccessor(Dictionary<string, string> columnsVisibilityList)
        {
            // All fields of the first layout are removed first, so each call rebuilds the columns
            // from the given list alone; this needs at least one field layout to exist.
            this.DataGridPredecessors.FieldLayouts[0].Fields.Clear();

            if (columnsVisibilityList != null)
            {
                if (columnsVisibilityList.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in columnsVisibilityList)
                    {
                        string key = GetPredecessorSuccessorKeyFromHeader(item.Key);

                        var columnDetails = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();

                        if (key != null)
                        {
                            // The critical and driving columns are recognized by their localized
                            // display name and shown as read-only check boxes through the
                            // converter; all other columns are plain read-only fields.
                            if (columnDetails.Value.Name == ResourceStrings.Succ_Pred_Critical || columnDetails.Value.Name == ResourceStrings.Succ_Pred_Driving)
                            {
                                PreConvertor convertor = new PreConvertor();
                                TextField field = new TextField()
                                {
                                    Name = key,
                                    Label = columnDetails.Value.Name,
                                    Converter = convertor as IValueConverter
                                };
                                field.IsReadOnly = true;
                                field.Settings.EditAsType = typeof(bool);
                                field.Settings.EditorType = typeof(XamCheckEditor);

                                this.DataGridPredecessors.FieldLayouts[0].Fields.Add(field);
                            }
                            else
                            {
                                Infragistics.Windows.DataPresenter.Field field = new Infragistics.Windows.DataPresenter.Field();
                                field.Name = key;
                                field.Label = columnDetails.Value.Name;
                                field.IsReadOnly = true;
                                this.DataGridPredecessors.FieldLayouts[0].Fields.Add(field);
                            }
                        }
                    }

                    // Rows are loaded only when the grid has no data yet and a Gantt row is
                    // active, so rebuilding the columns does not reload existing data.
                    if (DataGridPredecessors.DataSource == null && ActivityGanttChartDataGrid.ActiveRow != null)
                    {
                        GanttGridRow ganttGridRow = (GanttGridRow)ActivityGanttChartDataGrid.ActiveRow;
                        this.PopulatePredSuccessorResourceGrid(_viewModel, ganttGridRow);
                    }
                }
                else
                {
                    // An empty column list clears the data and disables the jump button, the same
                    // as a null list.
                    this.DataGridPredecessors.DataSource = null;
                    this.PredecessorsJump_button.IsEnabled = false;
                }
            }
            else
            {
                this.DataGridPredecessors.DataSource = null;
                this.PredecessorsJump_button.IsEnabled = false;
            }
        }
#endif

        #endregion
    }
}
