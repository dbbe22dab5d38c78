/*
 * View model base that turns DashboardCommand action strings into dashboard events. For Load it
 * reads an XML file picked by the user into an OlapModel and publishes ConfigPivot. For Save it
 * publishes a bare OlapModel so the subscriber can fill in the live panel state. Print and Clear
 * send plain action events, and each navigation to the view publishes UpdateDashboardData so the
 * OLAP data source is refreshed.
 */
using Microsoft.Win32;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System.IO;

namespace RenneBex.Modules.Dashboard
{
    public class DashboardViewModelBase : NavigationAwareViewModelBase
    {
        #region Fields
        protected ILoggerFacade _logger;
        protected IEventAggregator _eventAggregator { get; private set; }
        protected IDialogService DialogService { get; private set; }
        protected IProjectReaderService _fileReader { get; private set; }
        protected IProjectsService _projectsService { get; private set; }
        public IMessageBoxService MessageBoxService { get; private set; }

        public DelegateCommand<string> DashboardCommand { get; private set; }
        #endregion

        #region Constructors
        public DashboardViewModelBase(IEventAggregator eventAggragator, IDialogService dialogService,
            ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService fileReader,
            IMessageBoxService messageBoxService)
        {
            _eventAggregator = eventAggragator;
            _logger = logger;
            DialogService = dialogService;
            MessageBoxService = messageBoxService;
            _projectsService = projectsService;
            // Each command parameter from the view is an action string; CanExecuteDashboardCommand
            // disables the command for a null or empty parameter.
            DashboardCommand = new DelegateCommand<string>
                (ExecuteDashboardCommand, CanExecuteDashboardCommand);
        }
        #endregion

        #region Commands
        private bool CanExecuteDashboardCommand(string action)
        {
            if (!string.IsNullOrEmpty(action))
                return true;
            return false;
        }

        /// <summary>
        /// An action not matched below, such as "UpdateDataSource", does nothing.
        /// </summary>
        protected virtual void ExecuteDashboardCommand(string action)
        {
            OlapModel olapModel = new OlapModel();
            olapModel.action = action;

            // Sets viewDefinition to the whole file text; DashboardGroup then reparses the file
            // from filePath and splits out its parts.
            if(action == "Load")
            {
                var fileDialog = new OpenFileDialog();
                fileDialog.Filter = "XML (*.xml)|*.xml";
                // ShowDialog returns a nullable bool, and Value reads it as true only when the
                // user confirms a file.
                if (fileDialog.ShowDialog().Value)
                {
                    var fileInfo = new FileInfo(fileDialog.FileName);
                    var fileStream = fileInfo.OpenText();
                    string fileData = fileStream.ReadToEnd();
                    olapModel.viewDefinition = fileData;
                    olapModel.filePath = fileInfo.FullName;
                }
                // If the dialog was cancelled, filePath is still null, File.Exists returns false
                // and nothing is published.
                if (File.Exists(olapModel.filePath))
                {
                    _eventAggregator.GetEvent<ConfigPivot>().Publish(olapModel);
                }
            }

            else if(action == "Save")
            {
                // Only action is set here; the ConfigPivot subscriber copies the panel's current
                // view definition into the model before passing it on as ConfigReport.
                _eventAggregator.GetEvent<ConfigPivot>().Publish(olapModel);
            }

            else if(action == "Print" || action == "PrintOptions")
            {
                // The action string is forwarded so the subscriber can tell a direct print from
                // the print-options request.
                _eventAggregator.GetEvent<PrintDashboard>().Publish(action);
            }

            else if(action == "Clear")
            {
                _eventAggregator.GetEvent<ClearDashboard>().Publish(action);
                // ClearPivot is handled by DashboardGroup, which empties all four OLAP field
                // lists.
                _eventAggregator.GetEvent<ClearPivot>().Publish(action);
            }
        }
        #endregion

        #region Events
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // DashboardGroup answers this by reloading the data source while keeping the current
            // field layout.
            _eventAggregator.GetEvent<UpdateDashboardData>().Publish("UpdateDataSource");
        }
        #endregion
    }
}
