/*
 * Handles printing, print preview and Excel export for the activities Gantt view, and switches the
 * lower docking area between its WBS, relationships and resources layouts. Print and preview start
 * from the Gantt chart's project. A WinForms Gantt view is generated from it and wrapped in an
 * UltraGanttViewPrintDocument; printing also applies the page setup that SetPageSetupSetting reads
 * into the shared pageSetUpModel field. Export gathers tasks from the view model, either as a flat
 * leaf list or a depth-first plan, and reads each visible column's value by reflection. It writes
 * one worksheet row per task and hands the workbook to SaveExport. Every method casts DataContext
 * to ActivitiesViewModel and needs that cast to succeed.
 */
using Prism.Events;
using RenneBex.Infrastructure;
using Prism.Commands;
using System;
using System.Windows;
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter;
using System.Linq;
using Infragistics.Controls.Grids;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using Infragistics.Windows.DockManager;
using RenneBex.Business;
using Infragistics.Controls.Schedules;
using System.Reflection;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Setting;
using Infragistics.Windows.Reporting;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Win.UltraWinSchedule;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Markup;
using RenneBex.Modules.Activities.Resources;
using Prism.Logging;
using RenneBex.Modules.Activities.Menus;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        #region XamPlanPrintPreview

        void ConvertGanttDataToXamDataGrid()
        {
            // The print request is published before the grid below is configured. Columns, sorting
            // and date formats are then set on XamDataGrid directly.
            _eventAggregator.GetEvent<ActivityPrintEvent>().Publish("GetXamDataGrid");
            ActivitiesViewModel _viewModel = this.DataContext as ActivitiesViewModel;

            // Keys are user-selected column keys. The same dictionary drives visibility here and
            // the column order in ExportActivitiesExcel.
            Dictionary<string, string> colSetting = _viewModel.GetColumnFromSetting();
                                  

            SetXamDataGridColumnVisibility(colSetting);

            // Each Gantt sort becomes a FieldSortDescription with the same direction, using the
            // Gantt column key as the grid field name. Those names must therefore match for the
            // sort to apply. A null collection leaves sortRows empty.
            ProjectColumnSortDescriptionCollection sortedColumnsInGanttChart = ActivityGanttChartDataGrid.View.SortedColumns;
            List<FieldSortDescription> sortRows = new List<FieldSortDescription>();

            if (sortedColumnsInGanttChart != null)
            {
                foreach (Infragistics.Controls.Schedules.ProjectColumnSortDescription col in sortedColumnsInGanttChart)
                {
                    FieldSortDescription field = new FieldSortDescription();
                    field.Direction = col.Direction;
                    field.FieldName = col.ColumnKey;
                    sortRows.Add(field);
                }
            }

            // Only the last field layout receives the sort. It is cleared first so earlier sorts
            // do not pile up. With no layouts, the Gantt sort is dropped.
            FieldLayout fl = XamDataGrid.FieldLayouts.LastOrDefault();
            if (fl != null)
            {
                fl.SortedFields.Clear();
                foreach (var f in sortRows)
                {
                    fl.SortedFields.Add(f);
                }
            }
            // Every field whose name equals the mapped header of one of the listed date keys gets
            // the project's date format. If a key is missing from the lookup, FirstOrDefault
            // yields a default pair whose Value is null, so that branch matches no named field.
            var dateFormat = ActivityGanttChartDataGrid.Project.Settings.DateStringFormat;
            foreach (var f in XamDataGrid.FieldLayouts)
            {
                var colCollec = f.Fields;
                foreach (Field col in colCollec)
                {
                    // All branches assign the same format, so their order has no effect on the
                    // result.
                    if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "START").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "FINISH").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "ACTUAL_START").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "ACTUAL_FINISH").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "ADDED_DATE").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_START").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "EARLY_FINSIH").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_START").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "LATE_FINSIH").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "BASELINE START").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }
                    else if (col.Name == ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key == "BASELINE FINISH").FirstOrDefault().Value)
                    {
                        col.Format = dateFormat;
                    }                    
                }
            }
        }

        /// <summary>
        /// Builds a template in code: a Grid root holding one Label, 50 units high, bold, 14-point,
        /// centered both ways, whose content is the given text. The parameter is a plain string
        /// used as that text.
        /// </summary>
        static DataTemplate SetDataTemplateforPreview(string pageSetUpModel)
        {
            DataTemplate template = new DataTemplate();


            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            // The factory is assigned to the template before the label is appended. The later
            // AppendChild still lands in this visual tree because the same factory object is
            // referenced.
            template.VisualTree = grid;

            FrameworkElementFactory headerContentPresenter;
            headerContentPresenter = new FrameworkElementFactory(typeof(Label));
            headerContentPresenter = new FrameworkElementFactory(typeof(Label));
            headerContentPresenter.SetValue(ContentControl.ContentProperty, pageSetUpModel);
            headerContentPresenter.SetValue(FrameworkElement.HeightProperty, 50d);
            headerContentPresenter.SetValue(Label.FontSizeProperty, 14d);
            headerContentPresenter.SetValue(Label.FontWeightProperty, FontWeights.Bold);
            headerContentPresenter.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
            headerContentPresenter.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);


            grid.AppendChild(headerContentPresenter);

            return template;
        }
        #endregion


        void PrintPreviewActivitiesGantt(XamReportPreview XamReportPreviewView)
        {
            // An empty root task list shows the no-data message instead of opening a preview.
            if (ActivityGanttChartDataGrid.Project.RootTask.Tasks.Count > 0)
            {
                // GenerateWinGantt is handed this empty dictionary. A null result from it is
                // treated the same as having no tasks.
                var parentGanttViewTasks = new Dictionary<int, Infragistics.Win.UltraWinSchedule.Task>();

                var GanttView = this.GenerateWinGantt(parentGanttViewTasks);
                if (GanttView == null)
                {
                    MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_PrintPreview, ResourceStrings.MessageBox_NoData_Print_Preview_MessageText, Infrastructure.Dialogs.MessageBoxButtons.OK);
                    return;
                }                
                // The preview timeline starts at the start date of the first task in the generated
                // view's list.
                GanttView.Project.StartDate = GanttView.Project.Tasks.FirstOrDefault().StartDateTime;
                UltraPrintPreviewDialog printPreviewDialog = new UltraPrintPreviewDialog();
                UltraGanttViewPrintDocument ultraGanttViewPrintDocument = new UltraGanttViewPrintDocument();
                // Timeline columns are only resized when needed to fit.
                // PrintDocument_InitializeGanttView is attached before GanttView is assigned, so
                // it is in place when the document sets up its print copy.
                ultraGanttViewPrintDocument.AutoSizeTimelineColumns = AutoSizeTimelineColumns.OnlyIfNecessary;
                ultraGanttViewPrintDocument.InitializeGanttView += new Infragistics.Win.UltraWinGanttView.Printing.InitializeGanttViewEventHandler(this.PrintDocument_InitializeGanttView);
                ultraGanttViewPrintDocument.GanttView = GanttView;

                // SetPageSetupSetting is not called on this document, so the preview shows the
                // document's default page settings rather than the saved page setup that
                // PrintActivitiesGantt applies.
                printPreviewDialog.Document = ultraGanttViewPrintDocument;
                printPreviewDialog.PrintDialogButtonVisible = true;
                printPreviewDialog.MinimizeBox =false;                
                // ShowDialog is modal and blocks until the preview window is closed.
                printPreviewDialog.ShowDialog();
                
            }
            else
            {
                MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_PrintPreview, ResourceStrings.MessageBox_NoData_Print_Preview_MessageText, Infrastructure.Dialogs.MessageBoxButtons.OK);
            }
        }    

        private void SetPageSetupSetting(UltraGanttViewPrintDocument printDocument)
        {
            // The view model call comes before the static PageSetUpViewParameter.lookup is read.
            // When the PageSetUpSetting key exists, the value of the lookup's first entry is cast
            // to PageSetUpModel into the pageSetUpModel field. When the key is absent, the field
            // keeps its earlier value, which may be null.
            ActivitiesViewModel _viewModel = this.DataContext as ActivitiesViewModel;
            _viewModel.GetActivitiesPageSetUpData("");

            if (PageSetUpViewParameter.lookup.ContainsKey("PageSetUpSetting"))
            {
                pageSetUpModel = (PageSetUpViewParameter.lookup
               .FirstOrDefault().Value) as PageSetUpModel;
            }

            if (pageSetUpModel != null)
            {
                // Orientation is stored as text. Only the enum name "Landscape" selects landscape;
                // any other value, null included, gives portrait.
                if (pageSetUpModel.Orientation == PageOrientation.Landscape.ToString())
                {
                    // orientation
                    printDocument.DefaultPageSettings.Landscape = true;
                }
                else
                {
                    // orientation
                    printDocument.DefaultPageSettings.Landscape = false;
                }

                // A stored border of "None" maps to the Default border style. Every other value,
                // including null, gives a solid border.
                if (pageSetUpModel.Border == Infragistics.Win.UIElementBorderStyle.None.ToString())
                {
                    //Border

                    printDocument.Page.BorderStyle = Infragistics.Win.UIElementBorderStyle.Default;
                }
                else
                {
                    //Border
                    printDocument.Page.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
                }

                //Header

                printDocument.Header.Height = 20;
                // The header and footer each get a fixed height of 20 and the model's text
                // centered; null text leaves that slot blank.
                printDocument.Header.TextCenter = pageSetUpModel.Header;

                //Footer
                printDocument.Footer.Height = 20;
                printDocument.Footer.TextCenter = pageSetUpModel.Footer;

                //Margin
                printDocument.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins((int)pageSetUpModel.MarginLeft, (int)pageSetUpModel.MarginTop, (int)pageSetUpModel.MarginRight, (int)pageSetUpModel.MarginBottom);


                //size & paperName
                PaperSize selectedSize = new PaperSize();

                // A PaperSize is built from the stored kind, name and dimensions, in hundredths of
                // an inch. It is only applied when a paper name exists; otherwise the printer's
                // default paper stays.
                selectedSize.RawKind = pageSetUpModel.RawKind;
                selectedSize.PaperName = pageSetUpModel.PaperName;
                selectedSize.Height = pageSetUpModel.Height;
                selectedSize.Width = pageSetUpModel.Width;
                if (!string.IsNullOrEmpty(pageSetUpModel.PaperName))
                {
                    printDocument.DefaultPageSettings.PaperSize = selectedSize;
                }
            }
        }

        /// <summary>
        /// Only the "Print" action does anything; other strings fall through silently. Being async
        /// void, the method reports failures only through the catch below, which logs them.
        /// </summary>
        async void PrintActivitiesGantt(string action)
        {
            try
            {
                //WIN Gantt
                if (action.Equals("Print"))
                {
                    // Same guards as the preview: no root tasks or a null generated view shows the
                    // no-data message with the Print caption.
                    if (ActivityGanttChartDataGrid.Project.RootTask.Tasks.Count > 0)
                    {
                        var parentGanttViewTasks = new Dictionary<int, Infragistics.Win.UltraWinSchedule.Task>();

                        var GanttView = this.GenerateWinGantt(parentGanttViewTasks);

                        if (GanttView == null)
                        {
                            MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_Print, ResourceStrings.MessageBox_NoData_Print_Preview_MessageText, Infrastructure.Dialogs.MessageBoxButtons.OK);
                            return;
                        }

                        GanttView.Project.StartDate = GanttView.Project.Tasks.FirstOrDefault().StartDateTime;

                        UltraGanttViewPrintDocument ultraGanttViewPrintDocument = new UltraGanttViewPrintDocument();
                        ultraGanttViewPrintDocument.AutoSizeTimelineColumns = AutoSizeTimelineColumns.OnlyIfNecessary;
                        ultraGanttViewPrintDocument.InitializeGanttView += new Infragistics.Win.UltraWinGanttView.Printing.InitializeGanttViewEventHandler(this.PrintDocument_InitializeGanttView);
                        ultraGanttViewPrintDocument.GanttView = GanttView;


                        // Page setup is applied after the Gantt view is attached and before
                        // printing, so orientation, margins, header, footer and paper size take
                        // effect.
                        SetPageSetupSetting(ultraGanttViewPrintDocument);

                        // The one-millisecond await yields once to the caller's message loop
                        // before printing. Under the WPF dispatcher context, the rest of the
                        // method resumes on the UI thread.
                        await System.Threading.Tasks.Task.Delay(1);
                        // Print is called directly, without showing a print dialog here.
                        ultraGanttViewPrintDocument.Print();
                    }
                    else
                    {
                        MsgBox.Show(ResourceStrings.HomeTabActivity_RibbonGroupRespond_ButtonToolCaption_Print, ResourceStrings.MessageBox_NoData_Print_Preview_MessageText, Infrastructure.Dialogs.MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at medium priority; the user sees no message.
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

        ////export to excel
        void ExportActivitiesExcel(string action)
        {
            // Builds an .xlsx workbook with a header row and one row per task, then saves it. Any
            // exception before the save dialog is logged at high priority, and nothing is saved.
            try
            {
                #region Declarations

                ActivitiesViewModel _viewModel = this.DataContext as ActivitiesViewModel;
                // A single sheet named "Task" holds all rows. The Excel2007 format matches the
                // xlsx filter used in SaveExport.
                var dataWorkbook = new Workbook();


                Worksheet dataWorksheet = dataWorkbook.Worksheets.Add("Task");
                dataWorkbook.SetCurrentFormat(WorkbookFormat.Excel2007);

                // cellColIncrement is the header column index. Column 0 is always "File Type", and
                // the pre-increment puts the first setting column at index 1.
                string apiColumnName = string.Empty;
                int cellColIncrement = 0;

                #endregion

                Dictionary<string, string> colSetting = _viewModel.GetColumnFromSetting();

                // Header cells follow colSetting order. A key absent from columnSettingLookup gets
                // no header cell and does not advance the index.
                dataWorksheet.Rows[0].SetCellValue(cellColIncrement, "File Type");
                foreach (var column in colSetting)
                {
                    if (ActivityGanttColumnParameters.columnSettingLookup.ContainsKey(column.Key))
                    {
                        dataWorksheet.Rows[0].SetCellValue(++cellColIncrement, ActivityGanttColumnParameters.columnSettingLookup[column.Key].Name);
                    }

                }
                // The header row is bold. DefaultColumnWidth is in 256ths of a character width, so
                // 5000 is roughly 19 characters.
                dataWorksheet.Rows[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                dataWorksheet.DefaultColumnWidth = 5000;

                List<ProjectTask> excelTasks = new List<ProjectTask>();

                Dictionary<string, Dictionary<string, List<string>>> filterValues = _viewModel.GetActivityFilter();

                // loop element property based on selected column visibility and get the value from each task

                bool isOutLineExport = false;
                // "ExportList" exports the flat leaf list; any other action exports the plan with
                // its hierarchy.
                if (action.Equals("ExportList"))
                {
                    #region Export List

                    // The unfiltered leaf list is used when there is no filter or only an "Id"
                    // filter. For example, a dictionary with just "Id" exports every leaf; adding
                    // any other key switches to the filtered list.
                    if (filterValues == null || filterValues.Count == 0 || (filterValues.Count == 1 && filterValues.ContainsKey("Id")))
                        excelTasks = _viewModel.exportExcelLeafCollection;
                    else
                        excelTasks = _viewModel.filteredExportExcelLeafCollection;


                    #endregion
                }
                else
                {
                    #region EXPORT PLAN/PLAN SUMMARY

                    isOutLineExport = true;
                    // Walks the root tasks depth-first, adding each parent before its children.
                    // For example, A with children A1 and A2, followed by B, yields A, A1, A2, B.
                    CreateExportExcelPlanCollection(_viewModel.Project.RootTask.Tasks, excelTasks);

                    #endregion
                }


                // Only the first value of this dictionary is used, as the format string for date
                // cells.
                Dictionary<String, String> dgColValCollection = _viewModel.GetGanttDisplayFormatSetting(Types.ActivityDateFormat);
                // Row 0 holds the header, so task rows start at index 1.
                int noOfRows = 1;
                string fileType;
                int cellCount=0;
                bool isOutlineLevelApplied = false;
                if (isOutLineExport && excelTasks.Count > 0)
                {
                    // The deepest OutlineLevel minus one must stay below 8 for grouping. For
                    // example, a deepest level of 9 gives 8, so the message is shown and the rows
                    // are exported without outline grouping. The export itself continues either
                    // way.
                    int oulineCount = excelTasks.Select(t => t.OutlineLevel).Max()-1;
                    if (oulineCount < 8)
                    {
                        isOutlineLevelApplied = true;
                    }
                    else
                    {
                        MsgBox.Show(ResourceStrings.Export_Plan_Outline_Header_Text, ResourceStrings.Export_Plan_Outline_Message_Text, Infrastructure.Dialogs.MessageBoxButtons.OK);
                    }
                }
                foreach (ProjectTask taskData in excelTasks)
                {
                    // fileType is reset for each task. A null or unrecognized ProjectFileType
                    // leaves the cell empty.
                    fileType = string.Empty;
                     //projetType
                    if (taskData.ProjectFileType != null)
                    {
                        if (taskData.ProjectFileType.Equals(ProjectTypes.P6_SQLite.ToString()))
                            fileType = "Sqlite";
                        else if (taskData.ProjectFileType.Equals(ProjectTypes.P6_MSSQL.ToString()))
                            fileType = "SqlServer";
                        else if (taskData.ProjectFileType.Equals(ProjectTypes.MPP.ToString()))
                            fileType = "MPP";
                        else if (taskData.ProjectFileType.Equals(ProjectTypes.XER.ToString()))
                            fileType = "XER";
                        else if (taskData.ProjectFileType.Equals(ProjectTypes.Excel.ToString()))
                            fileType = "Excel";
                    }
                    cellCount = 0;
                    var currentRow = dataWorksheet.Rows[noOfRows];
                    if (isOutlineLevelApplied)
                    {
                        // Subtracting one puts tasks with OutlineLevel 1 at Excel outline level 0.
                        currentRow.OutlineLevel = taskData.OutlineLevel - 1;
                    }
                    currentRow.SetCellValue(cellCount, fileType);
                    foreach (var eachColumn in colSetting)
                    {
                        // Each column key is mapped to a property name, which reflection looks up
                        // on the task's runtime type. When no such property exists, no cell is
                        // written and cellCount does not advance.
                        apiColumnName = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key.Equals(eachColumn.Key)).FirstOrDefault().Value;
                        PropertyInfo pinfo = (taskData).GetType().GetProperty(apiColumnName) ;
                        if (pinfo != null)
                        {
                            Type columnValueType = null;
                            // When the value is null, columnValueType stays null and the else
                            // branch writes the null value.
                            if (pinfo.GetValue(taskData) != null)
                            {
                                columnValueType = pinfo.GetValue(taskData).GetType();
                            }
                            if (columnValueType == typeof(DateTime))
                            {
                                // Dates are written as text in the configured format, not as Excel
                                // date values.
                                DateTime? dateTime = Convert.ToDateTime(pinfo.GetValue((taskData)));
                                string formattedString = string.Empty;
                                if (dateTime.HasValue)
                                {
                                    formattedString = dateTime.Value.ToString(dgColValCollection.Values.FirstOrDefault());
                                }
                                currentRow.SetCellValue(++cellCount, formattedString);
                            }
                            else
                            {
                                // In plan exports the activity name gets OutlineLevel times four
                                // leading spaces. For example, level 2 gives 8 spaces.
                                if (eachColumn.Key == "ACTIVITY_NAME" && isOutLineExport)
                                {
                                    currentRow.SetCellValue(++cellCount, Indent((taskData.OutlineLevel*4)) + pinfo.GetValue((taskData)));
                                }
                                else
                                {
                                    currentRow.SetCellValue(++cellCount, pinfo.GetValue((taskData)));
                                }
                            }
                        }
                    }
                    // In plan exports, tasks with children are bolded so summary rows stand out.
                    if (isOutLineExport && taskData.Tasks != null && taskData.Tasks.Count > 0)
                    {
                        currentRow.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    }
                    ++noOfRows;
                    currentRow.CellFormat.VerticalAlignment = VerticalCellAlignment.Center;
                }

                // The workbook is saved only after every task row has been written.
                SaveExport(dataWorkbook);
                
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// PadLeft on an empty string returns count spaces. 0 gives an empty string, and a negative
        /// count makes PadLeft throw ArgumentOutOfRangeException.
        /// </summary>
        public static string Indent(int count)
        {
            return "".PadLeft(count);
        }

        private void CreateFilteredExportExcelPlanCollection(Infragistics.Controls.Grids.RowCollection rows, List<ProjectTask> excelTasks)
        {
            // Adds each row's Data in row order. Data that is not a ProjectTask is added as null.
            foreach (Infragistics.Controls.Grids.Row row in rows)
            {
                ProjectTask task = row.Data as ProjectTask;
                excelTasks.Add(task);
            }
        }

        private void CreateExportExcelPlanCollection(IList<ProjectTask> tasks, List<ProjectTask> excelTasks)
        {
            // A null or empty list ends the recursion, so leaf tasks add only themselves.
            if (tasks != null && tasks.Count > 0)
            {
                foreach (ProjectTask task in tasks)
                {
                    excelTasks.Add(task);
                    CreateExportExcelPlanCollection(task.Tasks, excelTasks);
                }
            }
        }

        private void SaveExport(Workbook dataWorkbook)
        {
            // The filter and default extension both target .xlsx, matching the Excel2007 format
            // set before saving.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "Excel files|*.xlsx",
                DefaultExt = "xlsx"
            };
            // Cancelling the dialog skips saving without any message.
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    // OpenFile creates or overwrites the chosen file. Errors while opening or
                    // saving are shown to the user in a message box.
                    var stream = saveFileDialog.OpenFile();
                    dataWorkbook.Save(stream);
                    stream.Close();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }

        private void ShowHideRelationships(string eventParameter)
        {
            // "WBS" hides the docking area, its splitter and all three edge docks, and collapses
            // the row to zero height.
            if (eventParameter.Equals("WBS"))
            {
                _gridSplitter.Visibility = Visibility.Collapsed;
                _dockManager.Visibility = Visibility.Collapsed;
                _gridDockManagerHeight.Height = new GridLength(0d);
                leftEdgeDock.Visibility = Visibility.Collapsed;
                rightEdgeDock.Visibility = Visibility.Collapsed;
                topEdgeDock.Visibility = Visibility.Collapsed;
                _gridSplitter.Visibility = Visibility.Collapsed;
            }
            else if (eventParameter.Equals("RELATIONSHIPS"))
            {
                _gridSplitter.Visibility = Visibility.Visible;
                _dockManager.Visibility = Visibility.Visible;
                // "RELATIONSHIPS" shows everything and gives the docking row a third of the view's
                // current height; for example, 900 gives 300.
                _gridDockManagerHeight.Height = new GridLength(this.ActualHeight / 3d);
                leftEdgeDock.Visibility = Visibility.Visible;
                rightEdgeDock.Visibility = Visibility.Visible;
                topEdgeDock.Visibility = Visibility.Visible;
                _gridSplitter.Visibility = Visibility.Visible;
            }
            else if (eventParameter.Equals("RESOURCES"))
            {
                // "RESOURCES" shows the docking area with only the top edge dock. Any other
                // parameter leaves the layout unchanged.
                _gridSplitter.Visibility = Visibility.Visible;
                _gridDockManagerHeight.Height = new GridLength(this.ActualHeight / 3d);
                leftEdgeDock.Visibility = Visibility.Collapsed;
                rightEdgeDock.Visibility = Visibility.Collapsed;
                topEdgeDock.Visibility = Visibility.Visible;
                _dockManager.Visibility = Visibility.Visible;
            }
        }
    }
}
