using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;

namespace RenneBex.Services
{
    /// <summary>
    /// Interface for managing the projects.
    /// </summary>
    public interface IProjectsService
    {
        /// <summary>
        /// Root collection of project items; observable so bound views see items added or removed.
        /// </summary>
        ObservableCollection<ProjectsItem> ProjectRoot { get; }

        /// <summary>
        /// Settings keyed by string name.
        /// </summary>
        Dictionary<string, SettingModel> Settings { get; set; }

        /// <summary>
        /// Gantt chart columns as string pairs; GetGanttChartColumns and SaveGanttChartColumn work
        /// per Types value.
        /// </summary>
        Dictionary<string, string> GanttChartColumns { get; set; }

        Dictionary<string, string> GetGanttChartColumns(Types type);

        ObservableCollection<ProjectsItem> GetProjectsItems();

        /// <summary>
        /// Save and Load persist the project settings; Load reports success as a bool.
        /// </summary>
        void Save();

        bool Load();

        void SaveGanttChartColumn(Types type);

        /// <summary>
        /// Column order for the Gantt chart, held as a list of strings.
        /// </summary>
        List<string> ColunmOrderIndex { get; set; }

        GroupByModel GroupBySetting { get; set; }

        /// <summary>
        /// Gets or sets the page set up model.
        /// </summary>
        PageSetUpModel PageSetUpModel { get; set; }

        /// <summary>
        /// Gets or sets the columns filter.
        /// </summary>
        Dictionary<string, Dictionary<string, List<string>>> ColumnsFilter { get; set; }
        /// <summary>
        /// Reports whether saved layout files exist.
        /// </summary>
        bool IsLayoutFilesExists();

        /// <summary>
        /// The UDF file name, path and type describe the user-defined field file in use.
        /// </summary>
        string UDFFileName { get; set; }

        string UDFFilePath { get; set; }

        string UDFFileType { get; set; }

        /// <summary>
        /// IsFileExist and IsFileModified are status flags for that UDF file.
        /// </summary>
        bool IsFileExist { get; set; }

        bool IsFileModified { get; set; }

        List<UDfPortFolioColumn> UDFDBXceColumnItems { get; set; }

        List<MsProjectColumn> UDFMsXceColumnItems { get; set; }

        List<UDFXgItem> UDFXgItemList { get; set; }

        List<ActivityCodeItem> ActivityCodeItemList { get; set; }

        UDFContainer UDFUpdateNoteModel { get; set; }

        UDFUpdateNote UDFXgValue { get; set; }

        /// <summary>
        /// Stores the update-note data held in UDFUpdateNoteModel and UDFXgValue.
        /// </summary>
        void SaveUpdateNote();

        /// <summary>
        /// Returns nothing, so the loaded note is exposed through the update-note properties.
        /// </summary>
        void GetUpdateNote();

        /// <summary>
        /// Gets or sets the filter parameters.
        /// </summary>
        Dictionary<string, List<System.Tuple<int, string, bool, string>>> FilterParameters { get; set; }

        /// <summary>
        /// Gets or sets the task collection for filter.
        /// </summary>
        Dictionary<int, Infragistics.Controls.Schedules.ProjectTask> TaskCollectionForFilter { get; set; }

        /// <summary>
        /// Gets or sets the project task collection for filter.
        /// </summary>
        Dictionary<int, Infragistics.Controls.Schedules.ProjectTask> ProjectTaskCollectionForFilter { get; set; }

        /// <summary>
        /// Gets or sets the project filter set.
        /// </summary>
        List<GanttChartRow> ProjectFilterRows { get; set; }

        /// <summary>
        /// Gets or sets the activity filter set.
        /// </summary>
        List<GanttChartRow> ActivityFilterRows { get; set; }

        /// <summary>
        /// Gets or sets the web error list.
        /// </summary>
        List<string> WebProjectErrorList { get; set; }

        /// <summary>
        /// Writes the configuration model; LoadConfig returns it.
        /// </summary>
        void SaveConfig(ConfigurationModel config);

        ConfigurationModel LoadConfig();
    }
}
