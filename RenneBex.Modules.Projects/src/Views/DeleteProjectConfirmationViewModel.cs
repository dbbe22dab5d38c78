/*
 * Backs a yes/no dialog that confirms removal of a project folder. Choosing no only closes the
 * dialog. Choosing yes closes it, marks the shared StateManager busy, and reads the navigation
 * item stored under the "NewFolderNavigationItems" key of ViewParameters.parametersLookup on a
 * worker thread. It then publishes that item through DeleteOpenFolderEvent, and the busy flag is
 * cleared on both the success and the failure path.
 */
using System;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using RenneBex.Infrastructure;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Setting;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using System.Threading.Tasks;
using Microsoft.Practices.Unity;
using Prism.Regions;
using System.Windows.Threading;

namespace RenneBex.Modules.Projects.Views
{
	public class DeleteProjectConfirmationViewModel : ProjectsViewModelBase
	{

		#region Private Properties
        protected IProjectReaderService _projectReader = null;
		protected IProjectsService _projectsService = null;
		protected IEventAggregator _eventAggregator = null;
		private IDialogService _dialogService { get; set; }

        #endregion

		#region Commands
        public DelegateCommand<RibbonLessDialog> DeleteProjectYesCommand { get; set; }
        public DelegateCommand<RibbonLessDialog> DeleteProjectNoCommand { get; set; }
		#endregion
		/// <summary>
		/// Constructor to initialize properties
		/// </summary>
		/// <param name="eventAggregator">IEventAggregator</param>
		/// <param name="dialogService">IDialogService</param>
		public DeleteProjectConfirmationViewModel(IEventAggregator eventAggregator,
													IDialogService dialogService,
													IProjectsService projectsService,
													IProjectReaderService projectReader,
													ILoggerFacade logger)
			: base(eventAggregator, dialogService, projectsService, projectReader, logger)
		{
			// The services go to the base constructor and are also kept in this class's own
			// fields, which the command handlers use.
			_eventAggregator = eventAggregator;
			_dialogService = dialogService;
			_projectsService = projectsService;

			// Both commands take the dialog window as their parameter so the handlers can close
			// it; both can-execute checks return true, so the buttons are never disabled.
			DeleteProjectYesCommand = new DelegateCommand<RibbonLessDialog>(ExecuteDeleteProjectYesCommand, CanExecuteDeleteProjectYesCommand);
            DeleteProjectNoCommand = new DelegateCommand<RibbonLessDialog>(ExecuteDeleteProjectNoCommand, CanExecuteDeleteProjectNoCommand);
		}

		/// <summary>
		/// Method called when DeleteProjectYesCommand is executed
		/// </summary>
		/// <param name="ribbonLessDialog">RibbonLessDialog</param>
        protected async void ExecuteDeleteProjectYesCommand(RibbonLessDialog ribbonLessDialog)
		{
			((Window)ribbonLessDialog).Close();
			try
			{
				// Set before the background work and reset on both the success and the exception
				// path, so it cannot stay true after this handler ends.
				StateManager.IsBusy = true;
				NavigationItem navItem = null;
				ProjectsItem projectsItem = null;

				// The lookup runs on a thread-pool thread, and awaiting it ensures navItem is
				// assigned before the publish below reads it. If the stored value is not a
				// NavigationItem the cast throws, and a null value makes navItem.DataItem throw;
				// either way the catch clears the busy flag and nothing is published.
				await Task.Run(() =>
				{
					navItem = (NavigationItem)ViewParameters.parametersLookup["NewFolderNavigationItems"];
					projectsItem = navItem.DataItem as ProjectsItem;
				});
				_eventAggregator.GetEvent<DeleteOpenFolderEvent>().Publish(navItem);
				StateManager.IsBusy = false;
			}
			catch (Exception Exc)
			{
				StateManager.IsBusy = false;
				((Window)ribbonLessDialog).Close();
			}
		}

		/// <summary>
		/// Condition is Executed
		/// </summary>
		/// <param name="ribbonLessDialog">RibbonLessDialog</param>
        protected virtual bool CanExecuteDeleteProjectYesCommand(RibbonLessDialog ribbonLessDialog)
		{
			return true;
		}

		/// <summary>
		/// Method called when DeleteProjectNoCommand is executed
		/// </summary>
		/// <param name="ribbonLessDialog">RibbonLessDialog</param>
        protected virtual void ExecuteDeleteProjectNoCommand(RibbonLessDialog ribbonLessDialog)
		{
			((Window)ribbonLessDialog).Close();
		}

		/// <summary>
		/// Condition is Executed
		/// </summary>
		/// <param name="ribbonLessDialog">RibbonLessDialog</param>
        protected virtual bool CanExecuteDeleteProjectNoCommand(RibbonLessDialog ribbonLessDialog)
		{
			return true;
		}
	}
}
