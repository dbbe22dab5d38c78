/*
 * Acts as the view model for the projects navigation tree. It holds the tree's items, the current
 * node and the Open node, and exposes folder commands that are each built from an Execute method
 * paired with a CanExecute guard. The constructor subscribes handlers to many event-aggregator
 * messages (file imports, portfolio selection, web projects, Gantt filtering, user saving), so the
 * object reacts to those events as soon as it is built. Ribbon button actions are matched by
 * string and pass through the same CanExecute guards before executing. Gantt filter rows are built
 * from the task collection and stored on the projects service before the filter dialog opens.
 */
using CefSharp;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using LogicNP.CryptoLicensing;
using Microsoft.Practices.Unity;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        protected IProjectReaderService _projectReader;
        protected IProjectsService ProjectService;
        /// <summary>
        /// Built in the constructor from the logger; used here to save users and to read the
        /// current organizer.
        /// </summary>
        private DataManager dataManager;
        private ObservableCollection<NavigationItem> _items;
        public NavigationItem ParentNavigationItem;
        private NavigationItem _openNavItem;

        protected IDialogService _dialogService { get; private set; }
        public DelegateCommand<NavigationItem> NewFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> RenameFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> DeleteFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> RefreshFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> OpenAllFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> AddToPortfolioCommand { get; private set; }
        public DelegateCommand<NavigationItem> CloseAllFolderCommand { get; private set; }
        public DelegateCommand<NavigationItem> PrintCommand { get; private set; }
        public DelegateCommand<NavigationItem> PrintPreviewCommand { get; private set; }
        public NavigationItem CurrentNavigationItem { get; set; }
        public XamDataTreeNode CurrentXamTreeNode { get; set; }
        public NavigationItem FilesNavigationItem { get; set; }
        /// <summary>
        /// The setter raises a change notification so bindings follow the Open node; assigning
        /// _openNavItem directly changes it silently.
        /// </summary>
        public NavigationItem OpenNavigationItem { get { return _openNavItem; } set { _openNavItem = value; OnPropertyChanged("OpenNavigationItem"); } }
        /// <summary>
        /// Replacing the whole collection raises Items; adding or removing entries is reported by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<NavigationItem> Items { get { return _items; } set { _items = value; OnPropertyChanged("Items"); } }
        public List<ProjectTask> taskCollection { get; set; }
        public ProjectsItem DeletedNode { get; set; }
        private Project _root;
        public Project Project
        {
            get { return _root; }
            set { _root = value; OnPropertyChanged("Project"); }
        }

        private string uniqueNodeId;
        private string uniqueRefId;
        private string _selectedPortfolioNodeID;

        /// <summary>
        /// These lookup tables are public and created empty with the object, so callers can add to
        /// them without a null check.
        /// </summary>
        public Dictionary<string, NavigationItem> ReloadedNavItems = new Dictionary<string, NavigationItem>();
        public Dictionary<string, ProjectsItem> ReloadedProjItems = new Dictionary<string, ProjectsItem>();
        public Dictionary<string, StatusTypes> FileModifiedDict = new Dictionary<string, StatusTypes>();
        public Dictionary<string, StatusTypes> FileOutdatedDict = new Dictionary<string, StatusTypes>();
        public Dictionary<string, Dictionary<string, DateTime>> LastModifiedDictionary = new Dictionary<string, Dictionary<string, DateTime>>();

        public Dictionary<string, List<KeyValuePair<string, string>>> UniqueIdCollection = new Dictionary<string, List<KeyValuePair<string, string>>>();

        public bool IsCurrentNavItemSetAfterRefresh { get; private set; }
        public bool IsDeletedNavItemAddedToOpen { get; set; }
        public string UniqueNodeId { get { return uniqueNodeId; } set { uniqueNodeId = value; } }
        public string UniqueRefId { get { return uniqueRefId; } set { uniqueRefId = value; } }
        /// <summary>
        /// _searchText is itself a public auto-property, so writing it directly skips the
        /// SearchText notification; bindings should go through SearchText.
        /// </summary>
        public string _searchText { get; set; }
        public string SearchText { get { return _searchText; } set { _searchText = value; OnPropertyChanged("SearchText"); } }
        public bool IsNavItemAddedToPortfolio { get; set; }

        public ProjectsGroupViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _projectReader = projectReader;
            _dialogService = dialogService;
            ProjectService = projectsService;
            // Must be assigned before dataManager is created below, because that construction
            // receives _logger.
            _logger = logger;
            // Each command pairs an Execute method with its CanExecute guard; RibbonButtonTool
            // calls the same guard methods directly.
            this.NewFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteNewFolderCommand, this.CanExecuteNewFolderCommand);
            RenameFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteRenameFolderCommand, this.CanExecuteRenameFolderCommand);
            // Delete is enabled by CanExecuteDeleteFolderCommand.
            // The ribbon path checks CanExecuteDeleteFolderCommand too, so the two entry
            // points agree.
            DeleteFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteDeleteFolderCommand, this.CanExecuteDeleteFolderCommand);
            RefreshFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteRefreshFolderCommand, this.CanExecuteRefreshFolderCommand);
            // No ThreadOption is given, so Prism runs these handlers on the thread that publishes
            // the event.
            eventAggregator.GetEvent<AddMPPFilesToFilesEvent>().Subscribe(AddMPPFilesToFiles);
            eventAggregator.GetEvent<AddSQLiteFilesToFilesEvent>().Subscribe(AddSQLiteFilesToFiles);
            eventAggregator.GetEvent<AddMSSQLFilesToFilesEvent>().Subscribe(AddMSSQLFilesToFiles);
            eventAggregator.GetEvent<AddXERFilesToFilesEvent>().Subscribe(AddXERFilesToFiles);
            eventAggregator.GetEvent<PortfolioSelectedEvent>().Subscribe(LoadProjectConfigurationView);
            eventAggregator.GetEvent<ClearSelectedPortfolioEvent>().Subscribe(ClearSelectedPortfolioItem);
            eventAggregator.GetEvent<NewPortfolioShortKeyEvent>().Subscribe(NewPortfolioShortKey);
            eventAggregator.GetEvent<DeleteNodesUnderOpenNavItemEvent>().Subscribe(DeleteNodesUnderOpenNavItem);
            eventAggregator.GetEvent<DeleteOpenFolderEvent>().Subscribe(DeleteOpenFolder);
            OpenAllFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteOpenAllFolderCommand, this.CanExecuteOpenAllFolderCommand);
            CloseAllFolderCommand = new DelegateCommand<NavigationItem>(this.ExecuteCloseAllFolderCommand, this.CanExecuteCloseAllFolderCommand);
            PrintCommand = new DelegateCommand<NavigationItem>(this.ExecutePrintCommand, this.CanExecutePrintCommand);
            AddToPortfolioCommand = new DelegateCommand<NavigationItem>(this.LoadActivitiesAndPortfolio, this.CanExecuteAddToPortfolioFolderCommand);
            eventAggregator.GetEvent<GetProjectFilterMenuItems>().Subscribe(GetFilterMenuCollection);
            eventAggregator.GetEvent<RibbonButtonToolEvent>().Subscribe(RibbonButtonTool);
            eventAggregator.GetEvent<AddToPortfolioEvent>().Subscribe(AddToPortfolio);
            eventAggregator.GetEvent<AddToPortfolioCancelEvent>().Subscribe(CancelAddToPortfolio);
            eventAggregator.GetEvent<LoadWebProjectEvent>().Subscribe(OpenFolderExplorer);
            // The url payload is ignored; any reload reruns InitializeData_LoadFiles.
            eventAggregator.GetEvent<ReloadWebProjectsEvent>().Subscribe(url => InitializeData_LoadFiles());
            eventAggregator.GetEvent<DeleteWebProjectsEvent>().Subscribe(url => WhenDeleteWebLoadedItem(url));
            eventAggregator.GetEvent<OnFileDownloadEvent>().Subscribe(OpenFolderExplorer);
            eventAggregator.GetEvent<SaveUserEvent>().Subscribe(SaveUser);
            eventAggregator.GetEvent<ImportExcelProjectEvent>().Subscribe(AddExcelFilesToFiles);
            eventAggregator.GetEvent<SetProjectFilterParametres>().Subscribe(SetProjectFilter);
            eventAggregator.GetEvent<ClearProjectFilterEvent>().Subscribe(ClearProjectFilter);
            // DataManager gets the logger assigned above.
            dataManager = new DataManager(_logger);
            logger.Log("Project Group view Model Loaded", Category.Info, Priority.Medium);
            IsDeletedNavItemAddedToOpen = false;

        }

        private void SaveUser(User user)
        {
            // Handler for SaveUserEvent; persistence is left entirely to dataManager.
            dataManager.SaveUser(user);
        }

        public void GetOrganizer()
        {
            var organizer = dataManager.GetCurrentOrganizer();
            // With no current organizer, SetConnectionString is not called and PortfolioUser's
            // connection string is left as it was.
            if (organizer != null)
            {
                PortfolioUser.SetConnectionString(organizer.DBConnection);
            }
        }

        /// <summary>
        /// Builds one filter row per distinct value of the named task property, stores the sorted
        /// rows on ProjectService.ProjectFilterRows, then opens the Gantt filter dialog titled with
        /// that column's header. taskCollection must be set before the GetProjectFilterMenuItems
        /// event arrives.
        /// </summary>
        private void GetFilterMenuCollection(string fieldName)
        {
            List<GanttChartRow> filterCriteria = new List<GanttChartRow>();
            foreach (var task in taskCollection)
            {
                // Reflection requires fieldName to name a public property of the task type;
                // GetProperty would return null and the GetValue call would throw otherwise.
                var ctrlText = task.GetType().GetProperty(fieldName).GetValue(task) != null ? task.GetType().GetProperty(fieldName).GetValue(task).ToString() : string.Empty;
                // Null, empty and whitespace-only values all share the single "(Empty)" row.
                if (string.IsNullOrEmpty(ctrlText) || string.IsNullOrWhiteSpace(ctrlText))
                {
                    ctrlText = "(Empty)";
                }

                // Values are compared ignoring case and the first task seen wins: tasks with
                // values "Design", "design" and "" give two rows, "Design" (with the first task's
                // Id) and "(Empty)".
                if (filterCriteria.Where<GanttChartRow>(t => t.ColumnText.Equals(ctrlText, StringComparison.OrdinalIgnoreCase)).Count() == 0)
                {
                    filterCriteria.Add(new GanttChartRow() { TaskID = task.Id, ColumnName = fieldName, ColumnText = ctrlText, IsChecked = true });
                }
            }
            // Rows are sorted by their text so the dialog lists values in order, not in task
            // order.
            ProjectService.ProjectFilterRows = filterCriteria.OrderBy<GanttChartRow, string>(t => t.ColumnText).ToList<GanttChartRow>();
            // columnHeaderLookup maps header keys to field names, so this is a reverse lookup;
            // fieldName must appear as a value there, or Key is null and the next lookup finds no
            // column setting.
            string headerName = ProjectGanttHeaderMapping.columnHeaderLookup.Where<KeyValuePair<string, string>>(t => t.Value.Equals(fieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault().Key;
            {
                // The header key selects the column setting whose Name becomes the dialog's title.
                string headerText = ProjectGanttColumnParameters.columnSettingLookup.Where(t => t.Key == headerName).FirstOrDefault().Value.Name;

                _dialogService.ShowFilterDialog("GanttFilterView", headerText);
            }
        }

        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only resets the project flag on XamFilter; e.Cancel is not touched, so the close
            // goes ahead.
            XamFilter.IsProject = false;
        }

        private void ClearSelectedPortfolioItem(string obj)
        {
            // The string payload is ignored; any ClearSelectedPortfolioEvent forgets the
            // remembered portfolio node.
            _selectedPortfolioNodeID = null;
        }
        private void LoadProjectConfigurationView(string nodeId)
        {
            // The node id is kept after the dialog opens, until ClearSelectedPortfolioEvent clears
            // it.
            _selectedPortfolioNodeID = nodeId;
            var navParameters = new NavigationParameters();
            navParameters.Add("LoadToPortfolio", "Yes");
            // The view name is concatenated with the parameters object's string form, which
            // Prism's NavigationParameters renders as a query string, giving
            // ProjectConfigurationView followed by ?LoadToPortfolio=Yes.
            DialogService.ShowModalDialog(string.Format("{0}{1}", "ProjectConfigurationView", navParameters),
                       ResourceStrings.ProjectConfigurationDialogTitle_Text);
        }

        private void CreatePortfolio(string action)
        {
            if (CurrentNavigationItem != null)
            {
                // DataItem must be a ProjectsItem; the as cast yields null otherwise and the
                // NodeType check would throw.
                var currentDataItem = CurrentNavigationItem.DataItem as ProjectsItem;
                // A portfolio can be created only under the Projects root or a Folder node, and
                // then only if the New Folder guard also allows it.
                if (currentDataItem.NodeType == NodeTypes.Projects || currentDataItem.NodeType == NodeTypes.Folder)
                {
                    if (CanExecuteNewFolderCommand(CurrentNavigationItem))
                    {
                        ExecuteNewFolderCommand(CurrentNavigationItem);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a ribbon action name to a command, using exact, case-sensitive string matches;
        /// action must not be null. Each branch checks CurrentNavigationItem and the command's
        /// CanExecute before executing, and an unknown name does nothing.
        /// </summary>
        private void RibbonButtonTool(string action)
        {
            if (action.Equals("Open"))
            {
                if (CurrentNavigationItem != null && CanExecuteOpenAllFolderCommand(CurrentNavigationItem))
                {
                    ExecuteOpenAllFolderCommand(CurrentNavigationItem);
                    return;
                }
            }
            else if (action.Equals("Close"))
            {
                // On the Open node, Close closes everything under it (as its Close All menu).
                if (CurrentNavigationItem != null && (CurrentNavigationItem.DataItem as ProjectsItem).NodeType == NodeTypes.Open && CanExecuteCloseAllFolderCommand(CurrentNavigationItem))
                {
                    ExecuteCloseAllFolderCommand(CurrentNavigationItem);
                    return;
                }
                // Reached also when the Open node's Close All guard refuses, so Close can still
                // fall back to the delete path for that node.
                if (CurrentNavigationItem != null && CanExecuteDeleteFolderCommand(CurrentNavigationItem))
                {
                    var currentDataItem = CurrentNavigationItem.DataItem as ProjectsItem;
                    // Closing a Folder goes through a confirmation dialog instead of deleting at
                    // once; other node types are deleted directly.
                    if (currentDataItem.NodeType == NodeTypes.Folder)
                    {
                        // Prompt user that all organised nodes will be lost if close the folder/portfolio.
                        ViewParameters.parametersLookup.Clear();
                        ViewParameters.parametersLookup.Add("NewFolderNavigationItems", CurrentNavigationItem);
                        _dialogService.ShowModalDialog(string.Format("{0}", "ClosePortfolioConfirmationView"), ResourceStrings.ClosePortfolioDialog_Title_Text);
                    }
                    else
                    {
                        ExecuteDeleteFolderCommand(CurrentNavigationItem);
                    }

                    return;
                }
            }
            else if (action.Equals("CreatePortforlio"))
            {
                if (CurrentNavigationItem != null && CanExecuteNewFolderCommand(CurrentNavigationItem))
                {
                    ExecuteNewFolderCommand(CurrentNavigationItem);
                    return;
                }
            }
            else if (action.Equals("Rename"))
            {
                if (CurrentNavigationItem != null && CanExecuteRenameFolderCommand(CurrentNavigationItem))
                {
                    ExecuteRenameFolderCommand(CurrentNavigationItem);
                    return;
                }
            }
            else if (action.Equals("Delete"))
            {
                if (CurrentNavigationItem != null && CanExecuteDeleteFolderCommand(CurrentNavigationItem))
                {
                    ExecuteDeleteFolderCommand(CurrentNavigationItem);
                    return;
                }
            }
            else if (action.Equals("PrintPortforlio"))
            {
                if (CurrentNavigationItem != null && CanExecutePrintCommand(CurrentNavigationItem))
                {
                    ExecutePrintCommand(CurrentNavigationItem);
                    return;
                }
            }
            else if (action.Equals("DownloadExcelTemplate"))
            {
                // Unlike the other actions, the template download needs no current node and has no
                // guard.
                DownloadExcelTemplate();
            }
        }
    }
}
