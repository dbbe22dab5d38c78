/*
 * Holds the Project that the projects Gantt shows, and tells the ribbon whether its project items
 * should be enabled. It turns that project into an Excel workbook, using the same column mapping
 * the view uses, so the export matches what is on screen. It also reads and writes the project
 * Gantt settings through ProjectsService. Each save first assigns the service's shared
 * GanttChartColumns or PageSetUpModel property, then calls SaveGanttChartColumn with the matching
 * Types value.
 */
using System;
using System.Collections.Generic;
using Infragistics.Controls.Schedules;
using Infragistics.Documents.Excel;
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// View model of ProjectsView and of its ribbon tab (ProjectsCommand, LayoutSaveAsDialogCommand):
    /// the Gantt's project and the project Gantt settings kept by the projects service.
    /// </summary>
    public class ProjectsViewModel : ProjectsViewModelBase
    {
        /// <summary>
        /// Starts as an empty Project, and ClearProject resets it to a new one rather than null.
        /// </summary>
        private Project _project = new Project();

        public ProjectsViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
        }

        public Project Project
        {
            get { return _project; }
            set { _project = value; OnPropertyChanged("Project"); }
        }

        /// <summary>
        /// The Gantt shows the opened items; a layout can be saved once it has rows.
        /// </summary>
        public void SetProject(Project project)
        {
            Project = project;
            // A null project throws here. The check counts only top-level tasks, so a root with
            // three tasks publishes true and an empty root publishes false.
            EventAggregator.GetEvent<EnableProjectRibbonItemEvent>().Publish(project.RootTask.Tasks.Count > 0);
        }

        public void ClearProject(string obj)
        {
            Project = new Project();
            EventAggregator.GetEvent<EnableProjectRibbonItemEvent>().Publish(false);
        }

        /// <summary>
        /// The Gantt for Excel (ribbon Export to Excel): a header row of the shown columns, then
        /// one row per task, each parent before its subtasks.
        /// </summary>
        public Workbook CreateExportWorkbook()
        {
            var workbook = new Workbook();
            Worksheet worksheet = workbook.Worksheets.Add("Portfolio");
            workbook.SetCurrentFormat(WorkbookFormat.Excel2007);
            // keys.Count is the next free column, so header column i and data column i always
            // describe the same property.
            var keys = new List<string>();
            foreach (var column in GetColumnSetting() ?? new Dictionary<string, string>())
            {
                string key;
                ProjectColumnSetting setting;
                // Codes missing from either lookup are skipped, as in the view. For example, with
                // columns A, B and C where B is unmapped, A lands in column 0 and C in column 1.
                if (ProjectGanttHeaderMapping.columnHeaderLookup.TryGetValue(column.Key, out key) && ProjectGanttColumnParameters.columnSettingLookup.TryGetValue(column.Key, out setting))
                {
                    worksheet.Rows[0].SetCellValue(keys.Count, setting.Name);
                    keys.Add(key);
                }
            }
            worksheet.Rows[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
            // Row 0 holds the headers, so task rows start at 1.
            int row = 1;
            AddExportRows(Project.RootTask.Tasks, worksheet, keys, ref row);
            return workbook;
        }

        /// <summary>
        /// Walks depth-first with row passed by ref. T1 with children T1a and T1b, followed by T2,
        /// fills rows 1, 2, 3 and 4.
        /// </summary>
        private static void AddExportRows(IList<ProjectTask> tasks, Worksheet worksheet, List<string> keys, ref int row)
        {
            foreach (ProjectTask task in tasks)
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    // The key is looked up by reflection on the task's runtime type; a key with no
                    // such property leaves the cell empty.
                    var property = task.GetType().GetProperty(keys[i]);
                    var value = property == null ? null : property.GetValue(task);
                    // Null leaves the cell blank. Dates and numbers keep their type, and
                    // everything else is written as its text.
                    if (value != null)
                        worksheet.Rows[row].SetCellValue(i, value is DateTime || value is double || value is decimal || value is int ? value : value.ToString());
                }
                row++;
                AddExportRows(task.Tasks, worksheet, keys, ref row);
            }
        }

        /// <summary>
        /// The saved project Gantt columns, keyed by column code.
        /// </summary>
        public Dictionary<string, string> GetColumnSetting()
        {
            return ProjectsService.GetGanttChartColumns(Types.Project);
        }

        public void SaveUnitType(Dictionary<string, string> unitType)
        {
            // SaveGanttChartColumn is called with no data, so the shared property must be set
            // before it, here and in the two methods below.
            ProjectsService.GanttChartColumns = unitType;
            ProjectsService.SaveGanttChartColumn(Types.ProjectUnitType);
        }

        public void SaveUnitDisplayFormat(Dictionary<string, string> displayFormat)
        {
            ProjectsService.GanttChartColumns = displayFormat;
            ProjectsService.SaveGanttChartColumn(Types.ProjectUnitDisplayFormat);
        }

        public void SaveDateFormat(Dictionary<string, string> dateFormat)
        {
            ProjectsService.GanttChartColumns = dateFormat;
            ProjectsService.SaveGanttChartColumn(Types.ProjectDateFormat);
        }

        public PageSetUpModel GetPageSetUpModel()
        {
            return ProjectsService.PageSetUpModel;
        }

        /// <summary>
        /// Puts the saved project page setup where the page setup dialog reads it.
        /// </summary>
        public void GetPageSetUpData(string obj)
        {
            // Its returned dictionary is dropped, and PageSetUpModel is read only after this call.
            ProjectsService.GetGanttChartColumns(Types.ProjectPageSetUpIndex);
            // Clearing first makes the "PageSetUpSetting" entry the only one, so repeated calls
            // replace it instead of adding it again.
            PageSetUpViewParameter.lookup.Clear();
            PageSetUpViewParameter.lookup.Add("PageSetUpSetting", ProjectsService.PageSetUpModel);
        }

        public void SavePageSetUpData(PageSetUpModel pageSetUpModel)
        {
            // Assigned before the save, in the same order as the unit and format saves.
            ProjectsService.PageSetUpModel = pageSetUpModel;
            ProjectsService.SaveGanttChartColumn(Types.ProjectPageSetUpIndex);
        }
    }
}
