using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// View model of the load dialog (ProjectConfigurationView): the files and folders picked in one
    /// of its three browsers (Microsoft Project, SQLite, XER), or a web address, go to the projects
    /// tree on OK.
    /// </summary>
    public class ProjectConfigurationViewModel : ProjectsViewModelBase
    {
        public enum FileSystemItemType
        {
            File,
            Folder
        }

        /// <summary>
        /// One picked entry of a file browser.
        /// </summary>
        public class FileSystemItem
        {
            public string Path { get; set; }
            public string Name { get; set; }
            public FileSystemItemType Type { get; set; }
        }

        private bool _isMPP = true;
        private bool _isSQLite;
        private bool _isXer;
        private bool _isBusy;
        private bool _isBrowserVisible;
        private string _webAddress;
        private string _webLocation;

        /// <summary>
        /// Set when the web browser was redirected; shared by every instance.
        /// </summary>
        public static bool IsUrlRedirectOccur { get; set; }

        public DelegateCommand<RibbonLessDialog> OkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }

        /// <summary>
        /// The entries picked in the browsers, keyed by display name; the view fills it.
        /// </summary>
        public Dictionary<string, FileSystemItem> SelectedItems { get; set; }

        /// <summary>
        /// The saved web addresses (Temp\WebURLs.txt), one LineItem a line.
        /// </summary>
        public ObservableCollection<LineItem> WebLocationCollection { get; private set; }

        public string ProjectName { get; set; }

        /// <summary>
        /// The P6 projects of the SQL Server database last connected to (Connect); OK loads them.
        /// </summary>
        public List<ProjectsItem> MSSQLProjects { get; private set; }

        public bool IsMPP { get { return _isMPP; } set { _isMPP = value; OnPropertyChanged("IsMPP"); } }
        public bool IsSQLite { get { return _isSQLite; } set { _isSQLite = value; OnPropertyChanged("IsSQLite"); } }
        public bool IsXer { get { return _isXer; } set { _isXer = value; OnPropertyChanged("IsXer"); } }
        public bool IsBusy { get { return _isBusy; } set { _isBusy = value; OnPropertyChanged("IsBusy"); } }
        public bool IsBrowserVisible { get { return _isBrowserVisible; } set { _isBrowserVisible = value; OnPropertyChanged("IsBrowserVisible"); } }
        public string WebAddress { get { return _webAddress; } set { _webAddress = value; OnPropertyChanged("WebAddress"); } }
        public string WebLocation { get { return _webLocation; } set { _webLocation = value; OnPropertyChanged("WebLocation"); } }

        public ProjectConfigurationViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            SelectedItems = new Dictionary<string, FileSystemItem>();
            WebLocationCollection = new ObservableCollection<LineItem>();
            OkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            GetWebLocationCollection();
        }

        public void SetProjectName(string projectName)
        {
            ProjectName = projectName;
        }

        /// <summary>
        /// Reads the saved web addresses again, so the list shows the file as it now stands.
        /// </summary>
        public void GetWebLocationCollection()
        {
            WebLocationCollection.Clear();
            string webFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PortfolioProjectSolo", "Temp", "WebURLs.txt");
            if (!File.Exists(webFilesPath))
                return;
            int lineNumber = 0;
            foreach (string line in File.ReadAllLines(webFilesPath).Where(t => t.Trim() != string.Empty))
            {
                WebLocationCollection.Add(new LineItem { LineNumber = lineNumber++, LineContent = line });
            }
        }

        /// <summary>
        /// Connect: reads the P6 project hierarchy of the database, each project keeping the
        /// server it came from; once connected, OK takes the focus.
        /// </summary>
        public void ConnectToSqlServer(SqlServer server)
        {
            try
            {
                MSSQLProjects = _fileReader.GetPrimaveraSqlDBProjectHierarchy(server);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                MSSQLProjects = null;
            }
            if (MSSQLProjects != null && MSSQLProjects.Count > 0)
            {
                foreach (var item in MSSQLProjects)
                    item.MSSQlServer = server;
                MsgBox.Show(ResourceStrings.MSSQL_ConnectionTitle_Text, ResourceStrings.MSSQL_Connection_successfullyconnectedMessage_Text, MessageBoxButtons.OK);
                EventAggregator.GetEvent<SetFocusToOkBtnAfterSQLConnection>().Publish(string.Empty);
            }
            else
            {
                MSSQLProjects = null;
                MsgBox.Show(ResourceStrings.MSSQL_ConnectionTitle_Text, ResourceStrings.MSSQL_Connection_UnabletoconnectMessage_Text, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// A web address loads that web project; otherwise the picked entries go to the loader of
        /// the chosen file kind. The dialog then closes.
        /// </summary>
        protected virtual void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            string webAddress = !string.IsNullOrWhiteSpace(WebAddress) ? WebAddress.Trim() : WebLocation;
            if (!string.IsNullOrWhiteSpace(webAddress))
            {
                EventAggregator.GetEvent<LoadWebProjectEvent>().Publish(webAddress);
            }
            else if (SelectedItems != null && SelectedItems.Count > 0)
            {
                var items = SelectedItems.Values.ToList();
                if (IsMPP)
                    EventAggregator.GetEvent<AddMPPFilesToFilesEvent>().Publish(items);
                else if (IsSQLite)
                    EventAggregator.GetEvent<AddSQLiteFilesToFilesEvent>().Publish(items);
                else if (IsXer)
                    EventAggregator.GetEvent<AddXERFilesToFilesEvent>().Publish(items);
            }
            else if (MSSQLProjects != null)
            {
                EventAggregator.GetEvent<AddMSSQLFilesToFilesEvent>().Publish(MSSQLProjects);
            }
            if (dialog != null)
                dialog.Close();
        }

        protected virtual bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            if (dialog != null)
                dialog.Close();
        }

        protected virtual bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }
    }
}
