namespace RenneBex.Modules.Projects.Views
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Infragistics.Controls.Menus;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using Prism.Regions;
    using RenneBex.Business.Projects;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Dialogs;
    using RenneBex.Services;

    /// <summary>
    /// Class implments interaction logic for LoadPortfolioView.xaml
    /// </summary>
    public class LoadPortfolioViewModel : ProjectsViewModelBase
    {
        #region Protected Variables

        /// <summary>
        /// Never assigned here.
        /// </summary>
        protected IProjectReaderService _projectReader;

        #endregion

        protected IEventAggregator _eventAggregator { get; private set; }
        protected IProjectsService _projectsService { get; private set; }
        protected IDialogService _dialogService { get; private set; }
        /// <summary>
        /// Never assigned here.
        /// </summary>
        protected IRegionManager _regionManager { get; private set; }


        #region Public Properties

        /// <summary>
        /// Gets the load port folio ok command.
        /// </summary>
        public DelegateCommand<RibbonLessDialog> LoadPortfolioOkCommand { get; private set; }

        /// <summary>
        /// Gets the load port folio cancel command.
        /// </summary>
        public DelegateCommand<RibbonLessDialog> LoadPortfolioCancelCommand { get; private set; }

        /// <summary>
        /// Gets or sets the current navigation item.
        /// </summary>
        public NavigationItem CurrentNavigationItem { get; set; }

        private ObservableCollection<NavigationItem> _loadPortFolioItems;

        /// <summary>
        /// Gets or sets the load port folio items.
        /// </summary>
        /// <value>
        /// The load port folio items.
        /// </value>
        public ObservableCollection<NavigationItem> LoadPortFolioItems
        {
            get
            {
                return this._loadPortFolioItems;
            }
            set
            {
                this._loadPortFolioItems = value;
                OnPropertyChanged("LoadPortFolioItems");
            }
        }

        /// <summary>
        /// Set from the navigation parameters. It chooses which event OK publishes and whether
        /// Cancel publishes a cancel event.
        /// </summary>
        public bool AddToPortfolio { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadPortfolioViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="projectsService">The projects service.</param>
        /// <param name="projectReader">The project reader.</param>
        /// <param name="logger">The logger.</param>
        public LoadPortfolioViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _eventAggregator = eventAggregator;
            _projectsService = projectsService;
            _dialogService = dialogService;

            //default command initialization
            LoadPortfolioOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            LoadPortfolioCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            GenerateMenu();
        }

        #region Private Methods

        /// <summary>
        /// Executes the ok command.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        protected virtual void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            // Needs a current item whose DataItem is a ProjectsItem. Every node built by
            // PopulateTree carries one; an empty tree has none, and OK does nothing.
            if (CurrentNavigationItem == null)
            {
                return;
            }
            var projectItem = ((CurrentNavigationItem.DataItem as ProjectsItem));
            string id = projectItem.NodeId;
            // The dialog closes before publishing, so subscribers run after it is closed.
            dialog.Close();
            if (AddToPortfolio)
            {
                _eventAggregator.GetEvent<AddToPortfolioEvent>().Publish(id);
            }
            else
            {
                _eventAggregator.GetEvent<PortfolioSelectedEvent>().Publish(id);
            }
        }

        /// <summary>
        /// Determines whether this instance [can execute ok command] the specified dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute ok command] the specified dialog; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            if (AddToPortfolio)
            {
                // Only the add-to-portfolio flow is told about a cancel.
                _eventAggregator.GetEvent<AddToPortfolioCancelEvent>().Publish("Close");
            }
            dialog.Close();
        }

        /// <summary>
        /// Determines whether this instance [can execute cancel command] the specified dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute cancel command] the specified dialog; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Populates the tree.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parent">The parent.</param>
        private void PopulateTree(ProjectsItem item, NavigationItem parent)
        {
            // Only folder nodes are added. A non-folder node is skipped together with everything
            // below it.
            if ((item != null) && (item.NodeType == NodeTypes.Folder))
            {
                NavigationItem folderItem = new NavigationItem() { NodeId = item.NodeId,
                                                                    Caption = item.Caption,
                                                                    ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/folder_open.png",
                                                                    CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/folder_closed.png",
                                                                    DataItem = new ProjectsItem() { NodeId = item.NodeId, UniqueNodeId = item.UniqueNodeId },
                                                                    IsExpanded = true };
                parent.Items.Add(folderItem);
                if (item.Children != null)
                {
                    foreach (ProjectsItem temp in item.Children)
                    {
                        PopulateTree(temp, folderItem);
                    }
                }
            }
        }

        /// <summary>
        /// Generates the menu.
        /// </summary>
        private void GenerateMenu()
        {
            // A throwaway parent that collects the top-level nodes. It is never shown itself.
            NavigationItem root = new NavigationItem();
            LoadPortFolioItems = new ObservableCollection<NavigationItem>();

            foreach (ProjectsItem item in ProjectsService.ProjectRoot)
            {
                // Children of Root nodes become the tree's top level, and the Root nodes
                // themselves are not shown.
                if (item.NodeType == NodeTypes.Projects)
                {
                    foreach (ProjectsItem childitem in item.Children)
                    {
                        PopulateTree(childitem, root);
                    }
                }
            }

            foreach (var navItem in root.Items)
            {
                LoadPortFolioItems.Add(navItem);
            }
        }

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Only the first parameter's key is checked, ignoring case. Any other first key, or
            // none, opens a portfolio instead of adding to one.
            if("AddToPortfolio".Equals(navigationContext.Parameters.FirstOrDefault().Key, System.StringComparison.OrdinalIgnoreCase))
            {
                AddToPortfolio = true;
            }
            else
            {
                AddToPortfolio = false;
            }
        }

        #endregion

    }
}
