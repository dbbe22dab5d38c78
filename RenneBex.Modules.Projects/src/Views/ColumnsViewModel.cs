/*
 * Dialog view model for the columns view, adding little to the shared projects base. It allows
 * every close request and exposes a RequestClose event, which CloseDialog raises for subscribers.
 */
using System;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using RenneBex.Services;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;

namespace RenneBex.Modules.Projects.Views
{
    public class ColumnsViewModel : ProjectsViewModelBase, IDialogAware
    {
        bool IDialogAware.CanCloseDialog()
        {
            return true;
        }

        protected IProjectReaderService _projectReader;

        public ColumnsViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
        }

        public event Action RequestClose;
        protected virtual void CloseDialog()
        {
            // With no subscriber the event is null, and this check skips the call.
            if (RequestClose != null)
            {
                RequestClose();
            }
        }
    }
}
