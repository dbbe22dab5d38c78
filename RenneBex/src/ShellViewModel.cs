namespace RenneBex
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Infrastructure;
    using Infrastructure.Dialogs;
    using Infrastructure.Import;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using Prism.Regions;

    /// <summary>
    /// View model of the Shell: navigates the content region, brings the shown view's ribbon tabs
    /// into the ribbon, mirrors StateManager.IsBusy for the busy indicator, runs the licence check
    /// and opens the login dialog, and backs the application menu.
    /// </summary>
    public class ShellViewModel : ViewModelBase
    {
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private readonly IDialogService _dialogService;
        private bool _isBusy;

        /// <summary>
        /// The view whose ribbon tabs are in the ribbon region.
        /// </summary>
        private IViewBase _ribbonView;

        public ShellViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, ILoggerFacade logger, IDialogService dialogService)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _logger = logger;
            _dialogService = dialogService;

            // Read by the filter-menu resources (Resources/*.shared.xaml.cs) and by code that has
            // no container at hand.
            EventGetter._EventAggregator = eventAggregator;
            EventGetter._Logger = logger;
            EventGetter._DialogService = dialogService;

            Commands.NavigateCommand.RegisterCommand(new DelegateCommand<string>(Navigate));
            StateManager.IsBusyChange += StateManager_IsBusyChange;
            _eventAggregator.GetEvent<LoadActivitiesEvent>().Subscribe(LoadActivities);

            LicenseCommand = new DelegateCommand(ImportLicense);
            PrintCommand = new DelegateCommand(Print);
            SettingsCommand = new DelegateCommand(Settings);
            ExitCommand = new DelegateCommand(Exit);

            // The login view is registered by ProjectsModule, which starts after the shell. Queued
            // here, this runs once the start is done and before the shell's ContentRendered, which
            // focuses the dialog.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ShowLogin));
        }

        public DelegateCommand LicenseCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        public DelegateCommand SettingsCommand { get; private set; }
        public DelegateCommand ExitCommand { get; private set; }

        /// <summary>
        /// Bound to the busy indicator.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private void StateManager_IsBusyChange(object sender, EventArgs e)
        {
            IsBusy = StateManager.IsBusy;
        }

        /// <summary>
        /// An unreadable licence file ends the application inside the check; otherwise the check
        /// leaves its status in LicenseUpdater, which the login reads.
        /// </summary>
        private void ShowLogin()
        {
            Modules.Projects.LicenseHelper.CheckLicenseValidity(_logger);
            if (LicenseUpdater.LicenseStatus == null)
                return;

            RibbonLessDialog dialog = _dialogService.ShowLoginDialog("NonEnterpriseLoginView", "Login");
            // Closed without a signed-in user, the login ends the application as its Cancel does. The
            // login closes the dialog before it keeps the user, so the user is looked at after that.
            dialog.Closed += (s, e) => Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (string.IsNullOrEmpty(Services.PortfolioUser.Email))
                    Application.Current.Shutdown();
            }));
            dialog.Show();
        }

        /// <summary>
        /// Navigates the content region, then swaps the ribbon tabs of the view shown before for
        /// those of the view now shown (XamRibbonRegionBehavior has just created them) and tells
        /// the groups.
        /// </summary>
        private void Navigate(string navigationPath)
        {
            _regionManager.RequestNavigate(RegionNames.ContentRegion, navigationPath);

            var view = _regionManager.Regions[RegionNames.ContentRegion].ActiveViews.FirstOrDefault() as IViewBase;
            if (view == null || view == _ribbonView)
                return;

            IRegion ribbonRegion = _regionManager.Regions[RegionNames.RibbonTabRegion];
            if (_ribbonView != null)
            {
                foreach (IRibbonTabItem tab in _ribbonView.RibbonTabs)
                    ribbonRegion.Remove(tab);
            }
            foreach (IRibbonTabItem tab in view.RibbonTabs)
                ribbonRegion.Add(tab);
            _ribbonView = view;

            _eventAggregator.GetEvent<RibbonsAddedEvent>().Publish(view.RibbonTabs);
        }

        /// <summary>
        /// Opening items (ProjectsGroup) loads their activities: the Activities group is selected,
        /// which navigates to its view. Published on the UI thread, as the Shell's handler needs.
        /// </summary>
        private void LoadActivities(NavigationItem item)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                _eventAggregator.GetEvent<ChangeOutlookBarGroupEvent>().Publish(Modules.Activities.Resources.ResourceStrings.OutlookBarGroup_Header_Activities)));
        }

        private void ImportLicense()
        {
            new ImportLicense(_logger, _eventAggregator).Import_License();
        }

        /// <summary>
        /// Prints the view shown in the content region.
        /// </summary>
        private void Print()
        {
            var view = _regionManager.Regions[RegionNames.ContentRegion].ActiveViews.FirstOrDefault() as Visual;
            if (view == null)
                return;

            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
                printDialog.PrintVisual(view, "RenneBex");
        }

        /// <summary>
        /// Opens the database configuration under the Infrastructure title that RibbonLessDialog
        /// lets its view model veto closing for.
        /// </summary>
        private void Settings()
        {
            _dialogService.ShowModalDialog("DatabaseConfigView", Infrastructure.Resources.ResourceStrings.DatabaseConfigDialog_Dialog_Title_Text);
        }

        private void Exit()
        {
            Application.Current.Shutdown();
        }
    }
}
