using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Documents.Excel;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Commands;
using Infragistics.Windows.Editors;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// ActivitiesViewModel is used to read data from excel and fill the gantt
    /// </summary>
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        #region Variables and Properties

        #region Private variables

        /// <summary>
        /// To access functionalities of ProjectReaderService
        /// </summary>
        private IProjectReaderService _projectReaderService;

        /// <summary>
        /// To access functionalities of Message Box service
        /// </summary>
        private IMessageBoxService _messageBoxService;

        /// <summary>
        /// To access functionalities of Dialog Service
        /// </summary>
        public IDialogService _dialogService;

        /// <summary>
        /// To access functionalities of ProjectService
        /// </summary>
        public IProjectsService _projectService;

        /// <summary>
        /// _root is used to store the Project object loaded from excel file
        /// </summary>
        private Project _root;

        /// <summary>
        /// To access the services of data manager.
        /// </summary>
        private DataManager dataManager;

        /// <summary>
        /// To access the non filtered data.
        /// </summary>
        private Project _rootBeforeFilter;

        /// <summary>
        /// _tasks is used to store the tasks loaded from the project
        /// </summary>
        private ObservableCollection<ProjectTask> _tasks;

        /// <summary>
        /// _extendedTasks is used to store the tasks loaded from the project
        /// </summary>
        private ObservableCollection<ExtendedProjectTask> _extendedTasks;

        /// <summary>
        /// _dataGridTasks is used to store the tasks loaded from the excel for datagird
        /// </summary>
        private ObservableCollection<XamDataGridTask> _dataGridTasks;

        /// <summary>
        /// to keep the project ids to be removed from server
        /// </summary>
        private List<int> _sqliteProjIds;

        /// <summary>
        /// to keep the project ids to be removed from server
        /// </summary>
        private List<int> _sqlServerProjIds;

        public ObservableCollection<ProjectTask> dataGridTasks = new ObservableCollection<ProjectTask>();

        #endregion Private variables

        #region public properties

        /// <summary>
        /// stores the task hierarchy loaded from file and fills the gantt.
        /// </summary>
        public Project Project
        {
            // Setting Project raises a change notification for the whole object so bindings
            // reload. Changes to the task tree inside it do not raise this notification.
            get { return _root; }
            set
            {
                _root = value;
                this.OnPropertyChanged("Project");
            }
        }

        /// <summary>
        /// stores the task hierarchy loaded from file without filter and fills the gantt.
        /// </summary>
        public Project ProjectBeforeFilter
        {
            get { return _rootBeforeFilter; }
            set
            {
                _rootBeforeFilter = value;
                this.OnPropertyChanged("ProjectBeforeFilter");
            }
        }

        /// <summary>
        /// stores tasks loaded from file. The source property of XamGrid 
        /// if the isGantt property is true
        /// </summary>
        public ObservableCollection<ProjectTask> XamGridTasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                this.OnPropertyChanged("XamGridTasks");
            }
        }

        /// <summary>
        /// stores extended tasks loaded from file. The source property of XamGrid 
        /// if the isGantt property is false
        /// </summary>
        public ObservableCollection<ExtendedProjectTask> XamGridExtendedTasks
        {
            get { return _extendedTasks; }
            set
            {
                _extendedTasks = value;
                this.OnPropertyChanged("XamGridExtendedTasks");
            }
        }

        /// <summary>
        /// stores tasks loaded from file for Excel templates. The source property of DataGird 
        /// </summary>
        public ObservableCollection<XamDataGridTask> XamDataGridTasks
        {
            get { return _dataGridTasks; }
            set
            {
                _dataGridTasks = value;
                this.OnPropertyChanged("XamDataGridTasks");
            }
        }

        public List<int> SqliteProjIds
        {
            get
            {
                return _sqliteProjIds;
            }
            set
            {
                _sqliteProjIds = value;
            }
        }

        public List<int> SqlServerProjIds
        {
            get
            {
                return _sqlServerProjIds;
            }
            set
            {
                _sqlServerProjIds = value;
            }
        }

        /// <summary>
        /// will be true if circuler dependency is found
        /// </summary>
        public bool IsCircularDependency
        {
            get;
            set;
        }

        /// <summary>
        /// will be true if IO exception occurs
        /// </summary>
        public bool IsIOException
        {
            get;
            set;
        }

        /// <summary>
        /// will be true if Excel exception occurs
        /// </summary>
        public bool IsExcelException
        {
            get;
            set;
        }

        /// <summary>
        /// get and set navigation item properties
        /// </summary>
        public NavigationItem NavItem { get; set; }

        /// <summary>
        /// to get the exception message
        /// </summary>
        public string ExceptionMessage { get; set; }

        public bool IsGroupByFinishWeek { get; set; }

        public DelegateCommand GoToTimeScaleCommand { get; private set; }

        #endregion public properties

        #endregion Variables and Properties

        #region Public variable

        // To get and set the Project by task id.
        // This dictionary is used for loading the activity gantt for multi projects.
        // This dictionary has all the tasks of all the project
        public Dictionary<string, Dictionary<int, ProjectTask>> tasksByNodeAndId = new Dictionary<string, Dictionary<int, ProjectTask>>();

        // To get and set the Task by task id
        // This dictionary has all the tasks of all the project
        public Dictionary<int, ProjectTask> taskDictionary = new Dictionary<int, ProjectTask>();

        // To get and set the Project by Project name
        public Dictionary<string, Project> projectDictioanry = new Dictionary<string, Project>();

        // To get and set the Tasks by task id. This dictionary is to get only Folders(ie projects)
        public Dictionary<int, ProjectTask> folderDictioanry = new Dictionary<int, ProjectTask>();

        // To get and set the Tasks by task id. This dictionary is to get only leaves(ie tasks)
        public Dictionary<int, ProjectTask> leafDictioanry = new Dictionary<int, ProjectTask>();

        // To get and set the Extended export to excel data.
        public List<ProjectTask> exportExcelLeafCollection = new List<ProjectTask>();

        // To get and set the Extended filtered export to excel data.
        public List<ProjectTask> filteredExportExcelLeafCollection = new List<ProjectTask>();

        // To get and set the tasks
        public List<ProjectTask> taskCollection = new List<ProjectTask>();

        // To get and set the tasks
        public List<ProjectTask> tasksToInsertInDB = new List<ProjectTask>();

        public Dictionary<string, KeyValuePair<string, List<string>>> FieldIdDictionary = new Dictionary<string, KeyValuePair<string, List<string>>>();

        public Dictionary<string, DateTime> LastModifiedDateDict = new Dictionary<string, DateTime>();


        #endregion

        #region constructor

        /// <summary>
        ///constructor of ActivitiesViewModel
        /// _eventAggregator is to get access to EventAggregator
        /// _dialogService is to get the access of dialog service
        /// _logger is to get the logging service
        /// </summary>
        public ActivitiesViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService fileReader, IMessageBoxService messageBoxService)
            : base(eventAggregator, dialogService, logger, projectsService, fileReader, messageBoxService)
        {
            _projectReaderService = fileReader;
            _messageBoxService = messageBoxService;
            _dialogService = dialogService;
            _projectService = projectsService;
            _logger = logger;

            // All event handlers are subscribed once, when the view model is built. The two id
            // lists are created at the end of the constructor, so they are never null unless a
            // caller sets them to null.
            this._eventAggregator.GetEvent<GetActivityGanttDataSourceEvent>().Subscribe(SetActivitiesDataToXamGrid);
            this._eventAggregator.GetEvent<ActivityRemoveAddColumnsShortKeyEvent>().Subscribe(RemoveAddColumnsShortKey);
            this._eventAggregator.GetEvent<ClearActivityGanttDataEvent>().Subscribe(ClearActivityGanttData);

            dataManager = new DataManager(logger);

            GoToTimeScaleCommand = new DelegateCommand(ExecuteGoToCommand, CanExecuteGoToCancelCommand);

            eventAggregator.GetEvent<SaveActivityUnitTypeEvent>().Subscribe(SaveActivityUnitType);
            eventAggregator.GetEvent<SaveActivityUnitDisplayFormatEvent>().Subscribe(SaveActivityUnitDisplayFormat);
            _eventAggregator.GetEvent<SaveActivityDateFormatEvent>().Subscribe(SaveDateFormat);

            this._eventAggregator.GetEvent<SetGroupByDataToGanttEvent>().Subscribe(SetGroupByActivityAsync);
            this._eventAggregator.GetEvent<DefaultWBSGanttEvent>().Subscribe(DefaultWBSGantt);

            eventAggregator.GetEvent<LayoutActivityColumnVisibilityEvent>().Subscribe(SetLayoutActivityColumnVisibility);
            eventAggregator.GetEvent<ActivityLayoutShortKeyEvent>().Subscribe(ActivityLayoutShortcut);

            eventAggregator.GetEvent<ActivitiesPageSetUPSaveSettingEvent>().Subscribe(ActivitiesPageSetUpData);
            eventAggregator.GetEvent<ActivitiesPageSetUPGetSettingEvent>().Subscribe(GetActivitiesPageSetUpData);

            this._eventAggregator.GetEvent<ActivityPrintEvent>().Subscribe(GetDataForPrint);

            this._eventAggregator.GetEvent<ActivityUDFEvent>().Subscribe(ShowUpdateNoteDialog);
            this._eventAggregator.GetEvent<ActivityUDFMappingEvent>().Subscribe(GetUdfMapping);
            this._eventAggregator.GetEvent<ActivityFilteredEvent>().Subscribe(SetFilteredResultToGantt);
            this._eventAggregator.GetEvent<GetFilterMenuItems>().Subscribe(GetFilterMenuCollection);
            this._eventAggregator.GetEvent<ClearFilter>().Subscribe(ClearFilterCollection);

            SqlServerProjIds = new List<int>();
            SqliteProjIds = new List<int>();
        }



        #endregion constructor

        #region public method

        /// <summary>
        /// Ensures a project is present when the view is navigated to and announces the active view
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // A missing project, or one whose root has no tasks, is replaced by a new empty
            // Project so the bound view always has an object to show.
            if (Project != null)
            {
                if (Project.RootTask.Tasks.Count == 0)
                {
                    Project = new Project();
                }
            }
            else
            {
                Project = new Project();
            }
            // Announces this view's title as the active view after the project has been made
            // ready.
            _eventAggregator.GetEvent<ViewActivateEvent>().Publish(this.Title);
        }

        public override bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return base.IsNavigationTarget(navigationContext);
        }

        /// <summary>
        /// Removes the filter of the given field and reapplies the remaining filters
        /// </summary>
        /// <param name="fieldName">field whose filter is cleared</param>
        private void ClearFilterCollection(string fieldName)
        {
            // Removes only the given field's filter and saves the rest. When other filters remain,
            // they are published so they are applied again; when none remain, the unfiltered
            // project is restored.
            var filterCollection = GetActivityFilter();
            if (filterCollection != null)
            {
                if (filterCollection.ContainsKey(fieldName))
                {
                    filterCollection.Remove(fieldName);
                }
                SaveActivityFilter(filterCollection);
                if (filterCollection.Count != 0)
                {
                    _eventAggregator.GetEvent<ClearColumnFilter>().Publish(filterCollection);
                }
                else
                {
                    // Reverting to ProjectBeforeFilter and clearing TaskCollectionForFilter puts
                    // the gantt back to the unfiltered data.
                    Project = this.ProjectBeforeFilter;
                    _projectsService.TaskCollectionForFilter = null;
                }
            }
            else
            {
                Project = this.ProjectBeforeFilter;
                _projectsService.TaskCollectionForFilter = null;
            }
        }

        private void GetFilterMenuCollection(string fieldName)
        {
            List<GanttChartRow> ganttChartRow = new List<GanttChartRow>();
            foreach (var item in this.taskCollection)
            {
                // Reads the property named by fieldName through reflection on every task. A name
                // that does not match a public property of ProjectTask makes GetProperty return
                // null, and the following GetValue call then throws. A null value becomes an empty
                // string.
                var temp = ((ProjectTask)item).GetType().GetProperty(fieldName).GetValue(item) != null ? ((ProjectTask)item).GetType().GetProperty(fieldName).GetValue(item).ToString() : string.Empty;
                // Null, empty and whitespace-only values are all grouped under the single
                // "(Empty)" entry in the filter list.
                if (string.IsNullOrEmpty(temp) || string.IsNullOrWhiteSpace(temp))
                {
                    temp = "(Empty)";
                }
                // Keeps only the first task for each distinct text, compared without regard to
                // case. For example "Open", "open" and "OPEN" give one row, carrying the id and
                // spelling of the first task met. Each check scans the whole list, so the cost
                // grows with the square of the number of distinct values.
                if (ganttChartRow.Where(t => t.ColumnText.Equals(temp, StringComparison.OrdinalIgnoreCase)).Count() == 0)
                {
                    // Every value starts checked, so the dialog opens with nothing excluded.
                    ganttChartRow.Add(new GanttChartRow() { TaskID = item.Id, ColumnName = fieldName, ColumnText = temp, IsChecked = true });
                }
            }

            // Rows are sorted by their text for display. "(Empty)" sorts among the other values by
            // its text and is not pinned to the top.
            _projectService.ActivityFilterRows = ganttChartRow.OrderBy(t => t.ColumnText).ToList();
            // Maps the field name back to its column header key by matching values without regard
            // to case. If no header matches, the key is null.
            string headerName = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Value.Equals(fieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault<KeyValuePair<string,string>>().Key;
            // If no column setting matches headerName, FirstOrDefault returns a default pair whose
            // Value is null, and reading Name then throws.
            string name = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Key == headerName).FirstOrDefault<KeyValuePair<string, ColumnSetting>>().Value.Name;

            _dialogService.ShowFilterDialog("ActivityGanttFilterView", name); 
        }

        /// <summary>
        /// Resets the activity flag of the filter when the dialog is closing
        /// </summary>
        /// <param name="sender">sender</param >
        /// <param name="e">cancel event arguments</param >
        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // Clears the static activity flag on XamFilter so a later filter dialog is not treated
            // as an activity filter.
            XamFilter.IsActivity = false;
        }

        /// <summary>
        /// To create a duplicate parent tasks hierarchy as in root, from task dictionary.
        /// This function is used in the case of multiple projects.
        /// </summary>
        /// <param name="eachTask">Task which id not in the dictionary</param>
        /// <param name="taskDict">tasksByNodeAndId</param>
        /// <returns>the task stored in the dictionary for the given task id</returns>
        public ProjectTask GetXamParentTask(ProjectTask eachTask, Dictionary<int, ProjectTask> taskDict)
        {
            // Returns the entry already registered for this id, so a task reached from several
            // children is stored once and every child links to the same object.
            if (taskDict.ContainsKey(eachTask.Id))
            {
                return taskDict[eachTask.Id];
            }
            else if (eachTask.Parent != Project.RootTask)
            {
                // The return value is not used here; the call only fills taskDict with the
                // ancestors. Without it a task could be registered while its parents are not.
                GetXamParentTask(eachTask.Parent, taskDict);
                // The recursive call can register this id only if the id appears again further up
                // the chain, so the check keeps Dictionary.Add from throwing on a duplicate key.
                if (!taskDict.ContainsKey(eachTask.Id))
                {
                    taskDict.Add(eachTask.Id, eachTask);
                    return eachTask;
                }
                else
                {
                    return taskDict[eachTask.Id];
                }
            }
            else
            {
                // A direct child of Project.RootTask ends the recursion. The id is known to be
                // absent because of the first check, so Add cannot throw here.
                taskDict.Add(eachTask.Id, eachTask);
                return eachTask;
            }
        }
        
        #endregion
    }
}
