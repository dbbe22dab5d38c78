using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.Reporting;
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Projects.Ribbons;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// The content view of the projects group (its DefaultNavigationPath): the Gantt of the opened
    /// projects, with its columns, timescale, print preview and page setup. The projects ribbon
    /// tab comes with it.
    /// </summary>
    [RibbonTab(typeof(HomeTab))]
    public partial class ProjectsView : ViewBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;

        public ProjectsView(ProjectsViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel, eventAggregator)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _logger = logger;
            _eventAggregator.GetEvent<CallGanntChartViewEvent>().Subscribe(viewModel.SetProject);
            _eventAggregator.GetEvent<ClearProjectGanttEvent>().Subscribe(viewModel.ClearProject);
            _eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Subscribe(SetGanttChartColumnVisibility);
            _eventAggregator.GetEvent<LayoutProjectColumnVisibilityEvent>().Subscribe(SetLayoutColumnVisibility);
            _eventAggregator.GetEvent<ProjectTimeScaleTimeUnitTypeEvent>().Subscribe(ChangeTimeUnitType);
            _eventAggregator.GetEvent<ProjectDateFormatEvent>().Subscribe(ChangeDateFormat);
            _eventAggregator.GetEvent<SaveProjectUnitTypeEvent>().Subscribe(viewModel.SaveUnitType);
            _eventAggregator.GetEvent<SaveProjectUnitDisplayFormatEvent>().Subscribe(viewModel.SaveUnitDisplayFormat);
            _eventAggregator.GetEvent<SaveProjectDateFormatEvent>().Subscribe(viewModel.SaveDateFormat);
            _eventAggregator.GetEvent<ProjectPageSetUPGetSettingEvent>().Subscribe(viewModel.GetPageSetUpData);
            _eventAggregator.GetEvent<PageSetUPSettingSaveEvent>().Subscribe(viewModel.SavePageSetUpData);
            _eventAggregator.GetEvent<ProjectGetGanttTableStateEvent>().Subscribe(GetGanttState);
            _eventAggregator.GetEvent<ProjectPrintPreviewGanttEvent>().Subscribe(PrintPreviewProjectGantt);
            _eventAggregator.GetEvent<ProjectTimeScaleDisplayFormatEvent>().Subscribe(ChangeTimescaleDisplayFormat);
            _eventAggregator.GetEvent<RibbonButtonToolEvent>().Subscribe(ExportPortfolioExcel);
            SetGanttChartColumnVisibility(viewModel.GetColumnSetting());
        }

        /// <summary>
        /// Shows the given columns (keyed by column code, as ProjectGanttColumnParameters) in that
        /// order; codes with no Gantt field are left out.
        /// </summary>
        private void SetGanttChartColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            try
            {
                var columns = ProjectGanttChart.ViewProvider.Tables.First().Columns;
                columns.Clear();
                if (columnsVisibilityList == null)
                    return;
                foreach (var item in columnsVisibilityList)
                {
                    string key;
                    ProjectColumnSetting setting;
                    if (ProjectGanttHeaderMapping.columnHeaderLookup.TryGetValue(item.Key, out key) && ProjectGanttColumnParameters.columnSettingLookup.TryGetValue(item.Key, out setting))
                    {
                        columns.Add(new ProjectColumn { Key = key, HeaderText = setting.Name });
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// A layout was applied to the project view: its saved columns are shown.
        /// </summary>
        private void SetLayoutColumnVisibility(string viewName)
        {
            SetGanttChartColumnVisibility((DataContext as ProjectsViewModel).GetColumnSetting());
        }

        private void GetGanttState(PrintManager printManager)
        {
            printManager.GetVisibleColumnKeys(ProjectGanttChart);
        }

        /// <summary>
        /// Keys "0" and "1" carry the TimescaleUnit names of the upper and lower timescale bands.
        /// </summary>
        private void ChangeTimeUnitType(Dictionary<string, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                int k;
                TimescaleUnit unit;
                if (int.TryParse(item.Key, out k) && (k == 0 || k == 1) && Enum.TryParse(item.Value, out unit))
                    GetTimescale().Bands[k].Unit = unit;
            }
        }

        /// <summary>
        /// Key "ProjectDateFromatKey" carries the .NET date format of the Gantt's dates.
        /// </summary>
        private void ChangeDateFormat(Dictionary<string, string> dictionary)
        {
            string format;
            if (dictionary.TryGetValue("ProjectDateFromatKey", out format) && !string.IsNullOrEmpty(format) && ProjectGanttChart.Project != null)
                ProjectGanttChart.Project.Settings = new ProjectSettings { DateStringFormat = format };
        }

        /// <summary>
        /// Keys "0" and "1" carry the display formats of the upper and lower timescale bands.
        /// </summary>
        private void ChangeTimescaleDisplayFormat(Dictionary<string, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                int k;
                if (int.TryParse(item.Key, out k) && (k == 0 || k == 1))
                    GetTimescale().Bands[k].DisplayFormat = item.Value;
            }
        }

        /// <summary>
        /// Ribbon Export to Excel: the Gantt's rows go to an .xlsx file the user picks.
        /// </summary>
        private void ExportPortfolioExcel(string action)
        {
            if (!action.Equals("ExportToExcelPortfolio"))
                return;
            try
            {
                var workbook = (DataContext as ProjectsViewModel).CreateExportWorkbook();
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog { Filter = "Excel files|*.xlsx", DefaultExt = "xlsx" };
                if (saveFileDialog.ShowDialog() == true)
                {
                    using (var stream = saveFileDialog.OpenFile())
                        workbook.Save(stream);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private Timescale GetTimescale()
        {
            if (ProjectGanttChart.ViewSettings == null)
                ProjectGanttChart.ViewSettings = new ProjectViewSettings();
            if (ProjectGanttChart.ViewSettings.Timescale == null)
                ProjectGanttChart.ViewSettings.Timescale = new Timescale { Bands = { new TimescaleBand(), new TimescaleBand() } };
            return ProjectGanttChart.ViewSettings.Timescale;
        }

        /// <summary>
        /// Fills the print preview dialog with the Gantt, in the saved page orientation.
        /// </summary>
        private void PrintPreviewProjectGantt(XamReportPreview reportPreview)
        {
            var report = new Report();
            var pageSetUp = (DataContext as ProjectsViewModel).GetPageSetUpModel();
            if (pageSetUp != null && pageSetUp.Orientation == PageOrientation.Landscape.ToString())
                report.ReportSettings.PageOrientation = PageOrientation.Landscape;
            report.Sections.Add(new EmbeddedVisualReportSection(ProjectGanttChart));
            reportPreview.GeneratePreview(report, false, false);
        }
    }
}
