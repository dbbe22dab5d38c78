/*
 * Backs a yes/no dialog that confirms closing portfolios. The constructor reads the navigation
 * item stored under "NewFolderNavigationItems" in ViewParameters.parametersLookup and picks one of
 * two resource messages, depending on whether that item's node type is Open. Yes closes the
 * dialog, sets StateManager busy and rereads the same item. For an Open node it publishes
 * DeleteNodesUnderOpenNavItemEvent; for any other node it publishes DeleteOpenFolderEvent with the
 * item. Both branches then clear the project Gantt. No only closes the dialog.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using RenneBex.Services;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Business.Projects;
using RenneBex.Modules.Projects.Resources;

namespace RenneBex.Modules.Projects.Views
{
    public class ClosePortfolioConfirmationModel : ProjectsViewModelBase
    {
        protected IProjectReaderService _projectReader;
        protected IProjectsService _projectsService;
        protected IEventAggregator _eventAggregator; 
        private IDialogService _dialogService { get; set; }

        public DelegateCommand<RibbonLessDialog> ClosePortfolioYesCommand { get; set; }
        public DelegateCommand<RibbonLessDialog> ClosePortfolioNoCommand { get; set; }

        #region /* REGION: PROPERTIES */
        public string _ClosePortfolioDialogMessage { get; set; }             
        /// <summary>
        /// Only this setter raises change notification, so assigning _ClosePortfolioDialogMessage
        /// directly leaves the bound dialog text stale.
        /// </summary>
        public string ClosePortfolioDialogMessage
        {
            get { return _ClosePortfolioDialogMessage; }
            set
            {
                _ClosePortfolioDialogMessage = value;
                OnPropertyChanged("ClosePortfolioDialogMessage");
            }
        }
        #endregion /* REGION: PROPERTIES */

        public ClosePortfolioConfirmationModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _eventAggregator = eventAggregator; 
            _dialogService = dialogService; 
            _projectsService = projectsService;

            ClosePortfolioYesCommand = new DelegateCommand<RibbonLessDialog>(ExecuteClosePortfolioYesCommand, CanExecuteClosePortfolioYesCommand);
            ClosePortfolioNoCommand = new DelegateCommand<RibbonLessDialog>(ExecuteClosePortfolioNoCommand, CanExecuteClosePortfolioNoCommand);

            // The lookup must hold a NavigationItem under this key; a missing key or a different
            // type throws here and the dialog model is never built.
            NavigationItem navItem = (NavigationItem)ViewParameters.parametersLookup["NewFolderNavigationItems"];
            ProjectsItem projectsItem = navItem.DataItem as ProjectsItem;

            // If DataItem is not a ProjectsItem, the as-cast yields null and this check throws.
            if (projectsItem.NodeType == NodeTypes.Open)
            {
                ClosePortfolioDialogMessage = ResourceStrings.ClosePortfolioDialog_Message_Text;
            }
            else
            {
                ClosePortfolioDialogMessage = ResourceStrings.CloseSelectedPortfolio_Message_Text;
            }
        }

        /// <summary>
        /// The dialog closes first, so it is gone before the busy state and the event publishing
        /// begin.
        /// </summary>
        protected async void ExecuteClosePortfolioYesCommand(RibbonLessDialog ribbonLessDialog)
        {
            ribbonLessDialog.Close();

            NavigationItem navItem = null;
            ProjectsItem projectsItem = null;

            try
            {
                // IsBusy is reset on both the success path and the catch path, so a failure does
                // not leave the UI marked busy.
                StateManager.IsBusy = true;

                // The lookup is read on a thread-pool thread. The locals are filled before the
                // await resumes on the calling context, and the events are published there.
                await Task.Run(()=>
                {
                    navItem = (NavigationItem)ViewParameters.parametersLookup["NewFolderNavigationItems"];
                    projectsItem = navItem.DataItem as ProjectsItem;
                });

                //...Unload the desired portfolio(s)
                if (projectsItem.NodeType == NodeTypes.Open)
                {
                    // An Open node needs no payload, so every node under the open navigation item
                    // is removed.
                    _eventAggregator.GetEvent<DeleteNodesUnderOpenNavItemEvent>().Publish(string.Empty);
                    _eventAggregator.GetEvent<ClearProjectGanttEvent>().Publish(string.Empty);
                }
                else
                {
                    // Any other node passes the selected item itself, so only that folder is
                    // deleted.
                    _eventAggregator.GetEvent<DeleteOpenFolderEvent>().Publish(navItem);
                    _eventAggregator.GetEvent<ClearProjectGanttEvent>().Publish(string.Empty);
                }

                StateManager.IsBusy = false;
            }
            catch(Exception)
            {
                StateManager.IsBusy  = false;
                ribbonLessDialog.Close();
            }
        }

        /// <summary>
        /// Always true, so the Yes command is always enabled.
        /// </summary>
        protected virtual bool CanExecuteClosePortfolioYesCommand(RibbonLessDialog ribbonLessDialog)
        {
            return true;
        }

        /// <summary>
        /// Closes the dialog without changing state or publishing any event.
        /// </summary>
        protected virtual void ExecuteClosePortfolioNoCommand(RibbonLessDialog ribbonLessDialog)
        {
            ribbonLessDialog.Close(); 
        }

        /// <summary>
        /// Always true, so the No command is always enabled.
        /// </summary>
        protected virtual bool CanExecuteClosePortfolioNoCommand(RibbonLessDialog ribbonLessDialog)
        {
            return true;
        }
    }
}
