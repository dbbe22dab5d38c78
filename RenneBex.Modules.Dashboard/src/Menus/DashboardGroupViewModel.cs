/*
 * View model for the dashboard group; it loads OlapTaskModel records through DataManager into
 * TaskCollection and holds the OLAP panel reference passed in by the code-behind.
 * InitializeDataSource runs once at construction and again whenever the code-behind handles
 * UpdateDashboardData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Windows.OutlookBar;
using RenneBex.Services;
using RenneBex.Infrastructure;
using RenneBex.Business.DashboardModels;
using C1.WPF.Olap;
using C1.Olap;
using Prism;
using Prism.Logging;
using RenneBex.Infrastructure.Dialogs;
using Prism.Regions;
using Prism.Events;

namespace RenneBex.Modules.Dashboard.Menus
{
    public class DashboardGroupViewModel : DashboardViewModelBase
    {
        #region Fields
        protected IProjectReaderService _projectReader;
        protected IProjectsService ProjectService;
        protected IDialogService _dialogService { get; private set; }
        /// <summary>
        /// Created in the constructor and is the only source of task records for this view model.
        /// </summary>
        private DataManager dataManager;
        private C1.WPF.Olap.C1OlapPanel _olapPanel;
        private ObservableCollection<OlapTaskModel> _tasks;
        #endregion

        #region Public Properties
        /// <summary>
        /// Assigned by DashboardGroup's OlapPanel_Updated handler rather than by this class.
        /// </summary>
        public C1.WPF.Olap.C1OlapPanel OlapPanel
        {
            get
            {
                return _olapPanel;
            }
            set
            {
                _olapPanel = value;
                OnPropertyChanged("OlapPanel");
            }
        }

        /// <summary>
        /// Replaced with a new collection on every refresh instead of being cleared, so bindings
        /// see a TaskCollection property change.
        /// </summary>
        public ObservableCollection<OlapTaskModel> TaskCollection
        {
            get
            {
                return _tasks;
            }
            set
            {
                _tasks = value;
                OnPropertyChanged("TaskCollection");
            }
        }
        #endregion

        #region Constructors
        public DashboardGroupViewModel(IEventAggregator eventAggregator, IDialogService dialogService,
            ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader,
            IMessageBoxService messageBoxService) : base(eventAggregator, dialogService, logger,
            projectsService, projectReader, messageBoxService)
        {
            _projectReader = projectReader;
            _dialogService = dialogService;
            ProjectService = projectsService;
            _logger = logger;
            dataManager = new DataManager(logger);
            // Runs after dataManager is assigned, since generateDataSource reads through it.
            InitializeDataSource();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Prism's NavigationParameters renders as a query string, so folder "Inbox" gives
        /// "InfraDockingDashboard?Folder=Inbox".
        /// </summary>
        private string CreateNavigationPath(string folder)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Folder", folder);

            return "InfraDockingDashboard" + parameters.ToString();
        }

        //Retrieve Data Source
        public List<OlapTaskModel> generateDataSource()
        {
            List<OlapTaskModel> tasks = new List<OlapTaskModel>();
            tasks = dataManager.GetTasks();
            return tasks;
        }

        public void InitializeDataSource()
        {
            List<OlapTaskModel> tasks = generateDataSource();
            // The new empty collection is published first through the property setter, and the
            // tasks are then added to it.
            TaskCollection = new ObservableCollection<OlapTaskModel>();
            TaskCollection.AddRange(tasks);
        }
        #endregion
    }
}
