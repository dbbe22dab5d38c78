using System.Collections.Generic;
using Infragistics.Controls.Schedules;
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

        public void SetProject(Project project)
        {
            Project = project;
        }

        public void ClearProject(string obj)
        {
            Project = new Project();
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
            ProjectsService.GetGanttChartColumns(Types.ProjectPageSetUpIndex);
            PageSetUpViewParameter.lookup.Clear();
            PageSetUpViewParameter.lookup.Add("PageSetUpSetting", ProjectsService.PageSetUpModel);
        }

        public void SavePageSetUpData(PageSetUpModel pageSetUpModel)
        {
            ProjectsService.PageSetUpModel = pageSetUpModel;
            ProjectsService.SaveGanttChartColumn(Types.ProjectPageSetUpIndex);
        }
    }
}
