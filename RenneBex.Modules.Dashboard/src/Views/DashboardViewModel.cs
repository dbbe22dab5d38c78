/*
 * Serves as the view model for the dashboard views. It passes its services to
 * DashboardViewModelBase and keeps its own references to most of them. On navigation it runs the
 * base handling and then publishes the base Title through ViewActivateEvent, so subscribers learn
 * which view became active. Matching a navigation target is left entirely to the base class.
 */
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;

namespace RenneBex.Modules.Dashboard.Views
{
    using System.Windows;
    using Microsoft.Win32;

    public class DashboardViewModel : DashboardViewModelBase
    {
        public IProjectReaderService _projectReader;

        public IProjectsService _projectsService;

        public IEventAggregator _eventAggregator;

        public IDialogService _dialogService;

        private IMessageBoxService _messageBoxService;
        private DataManager dataManager;

        public DashboardViewModel(IEventAggregator eventAggregator,
            IDialogService dialogService,
            ILoggerFacade logger,
            IProjectsService projectsService, 
            IProjectReaderService fileReader, 
            IMessageBoxService messageBoxService) :
            base(eventAggregator, dialogService, logger, projectsService, fileReader, messageBoxService)
        {
            _eventAggregator = eventAggregator;
            _projectsService = projectsService;
            _dialogService = dialogService;
            _messageBoxService = messageBoxService;
            // Each view model builds its own DataManager from the injected logger.
            dataManager = new DataManager(logger);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            _eventAggregator.GetEvent<ViewActivateEvent>().Publish(base.Title);
        }

        public override bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return base.IsNavigationTarget(navigationContext);
        }
    }
}
