/*
 * Lets the user choose which Gantt chart columns are shown for projects and saves that choice. On
 * construction GetColumnSetting rebuilds GanttChartColumnList and SelectedColumns from the
 * service's stored column order, the column lookup and the saved selected columns. The OK command
 * saves any new column order, hands SelectedColumns to the service and saves it, reloads, and
 * publishes GanttChartColumnVisibilityEvent before closing. Cancel closes without saving, and each
 * block that calls the service logs failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using RenneBex.Infrastructure;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Setting;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using System.Reflection;
using Microsoft.Practices.Unity;
using System.Windows.Controls;
using LogicNP.CryptoLicensing;
using System.Windows.Input;
using Infragistics.Windows.Ribbon;
using System.Windows.Threading;

namespace RenneBex.Modules.Projects.Views
{
    public class GanttChartColumnSettingViewModel : ProjectsViewModelBase
    {

        #region Private Properties

        private IDialogService _dialogService { get; set; }
        protected IProjectsService _projectsService = null;
        protected IProjectReaderService _projectReader = null;
        public ObservableCollection<GanttChartColumn> _ganttChartColumnList;
        public List<string> _projectOrderIndexList;
        public Dictionary<string, string> _selectedColumns;
        protected IEventAggregator _eventAggregator { get; private set; }

        #endregion

        #region Properties

        public ObservableCollection<GanttChartColumn> GanttChartColumnList
        {
            get
            {
                return _ganttChartColumnList;
            }
            set
            {
                // Notifies only when a different instance is assigned; in-place changes raise
                // nothing here, though an ObservableCollection still reports its own item changes.
                if (_ganttChartColumnList != value)
                {
                    _ganttChartColumnList = value;
                    this.OnPropertyChanged("GanttChartColumnList");
                }
            }
        }

        /// <summary>
        /// Nothing in this class assigns it; when it is null or empty at OK time, the stored order
        /// is left unchanged.
        /// </summary>
        public List<string> projectOrderIndexList
        {
            get
            {
                return _projectOrderIndexList;
            }
            set
            {
                if (_projectOrderIndexList != value)
                {
                    _projectOrderIndexList = value;
                    this.OnPropertyChanged("projectOrderIndexList");
                }
            }
        }

        /// <summary>
        /// Maps column key to display name for the columns to show; Add calls on the Dictionary
        /// raise no notification, only replacing the instance does.
        /// </summary>
        public Dictionary<string, string> SelectedColumns
        {
            get
            {
                return _selectedColumns;
            }
            set
            {
                if (_selectedColumns != value)
                {
                    _selectedColumns = value;
                    this.OnPropertyChanged("SelectedColumns");
                }
            }
        }

        #endregion

        #region Commands
        public DelegateCommand<RibbonLessDialog> GanttChartColumnOkCommand { get; private set; }

        public DelegateCommand<RibbonLessDialog> GanttChartColumnCancelCommand { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// GanttChartColumnSetting Constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="dialogService"></param>
        public GanttChartColumnSettingViewModel(IEventAggregator eventAggregator, 
                                                IDialogService dialogService,
                                                IProjectsService projectsService,
                                                IProjectReaderService projectReader,
                                                ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _dialogService = dialogService;
            _projectsService = projectsService;
            _eventAggregator = eventAggregator;
            GanttChartColumnOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            GanttChartColumnCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            // Runs last because the load reads _projectsService, which must already be assigned.
            GetColumnSetting();
        }
        #endregion

        /// <summary>
        /// Method to check condition to execute Cancel Command
        /// </summary>
        /// <param name="dialog">Instance of Ribbonless Dialog</param>
        /// <returns>Boolean indicating whether Cancel Command can execute or not</returns>
        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Method to cancel changes when Cancel Button is clicked
        /// </summary>
        /// <param name="dialog">Instance of Ribbonless Dialog</param>
        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            ((Window)dialog).Close();
        }

        /// <summary>
        /// Method to check condition to execute OK Command
        /// </summary>
        /// <param name="dialog">Instance of Ribbonless Dialog</param>
        /// <returns>Boolean indicating whether OK Command can execute or not</returns>
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Method to commit changes when OK Button is clicked
        /// </summary>
        /// <param name="dialog">Instance of Ribbonless Dialog</param>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
			try
			{
				// The order is saved before the column selection; SaveProjectColumnOrder logs its
				// own failures, so a failed order save does not stop the rest.
				if (projectOrderIndexList != null && projectOrderIndexList.Count > 0)
				{
					SaveProjectColumnOrder(projectOrderIndexList);
				}
				_projectsService.GanttChartColumns = SelectedColumns;
				_projectsService.SaveGanttChartColumn(Types.Project);
				// Reloading replaces SelectedColumns with a new dictionary, so the event on the
				// next line carries the freshly loaded selection, not the instance just given to
				// the service.
				GetColumnSetting();
				_eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Publish(SelectedColumns);
				((Window)dialog).Close();
			}
			catch (Exception e)
			{
				// The dialog stays open on failure, because Close comes after the failing call
				// inside the try.
				_logger.Log(e.ToString(), Category.Exception, Priority.High);
			}
        }

        private void GetColumnSetting()
        {
			// New instances are assigned up front, so each bound property raises one change before
			// the lists are filled.
			GanttChartColumnList = new ObservableCollection<GanttChartColumn>();
			SelectedColumns = new Dictionary<string, string>();
			try
			{
				// defaultSetting is what OK saves for Types.Project, the selected columns;
				// indexList gives the order in which rows appear.
				Dictionary<string, string> defaultSetting = _projectsService.GetGanttChartColumns(Types.Project);
				Dictionary<string, string> projectsSetting = _projectsService.GetGanttChartColumns(Types.ProjectOrderIndex);
				List<string> indexList = _projectsService.ColunmOrderIndex;

				if (indexList != null)
				{
					foreach (var columnItem in indexList)
					{
						// An order entry with no match in columnSettingLookup yields a default
						// pair whose Value is null; such an entry is skipped and the rest of the
						// load continues.
						KeyValuePair<string, ProjectColumnSetting> result = ProjectGanttColumnParameters.columnSettingLookup.Where(
						ee => ee.Key == columnItem.ToString()
										).FirstOrDefault();
						if (result.Value == null)
						{
							continue;
						}
						// These three keys are always selected with their checkboxes disabled, and
						// their value is the lookup's Name, not the saved one. Example: with order
						// [PROJECT_NAME, X], both keys in the lookup, and defaultSetting {X: "Col
						// X"}, PROJECT_NAME gets a checked, disabled row, X gets an enabled row,
						// and SelectedColumns becomes {PROJECT_NAME: its lookup Name, X: "Col X"}.
						if (result.Key == "PROJECT_NAME" || result.Key == "PLANNED_START_DATE" || result.Key == "SCHEDULED_FINISH_DATE")
						{
							// A key repeated in indexList makes this Add or the one below throw;
							// the catch logs it and the lists keep what was added so far.
							SelectedColumns.Add(columnItem, result.Value.Name);
							GanttChartColumnList.Add(new GanttChartColumn()
							{
								ColumnText = result.Value.Name,
								ColumnValue = result.Key,
								IsChecked = true,
								IsEnabled = false
							});
						}
						else
						{
							// Optional columns start unchecked; the pass after the loop checks
							// those present in defaultSetting.
							GanttChartColumnList.Add(new GanttChartColumn()
							{
								ColumnText = result.Value.Name,
								ColumnValue = result.Key,
								IsChecked = false,
								IsEnabled = true
							});
							if (defaultSetting != null)
							{
								if (defaultSetting.ContainsKey(columnItem))
								{
									SelectedColumns.Add(columnItem, defaultSetting[columnItem]);
								}
							}
						}
					}
				}
				{
					// Runs even when indexList is null, but then the list is empty and nothing is
					// checked. Saved keys with no row are ignored; in the example above this pass
					// sets X's IsChecked to true.
					if (defaultSetting != null)
					{
						foreach (var item in defaultSetting)
						{
							GanttChartColumn column = GanttChartColumnList.Where(
														ee => ee.ColumnValue == item.Key.ToString()
														).FirstOrDefault();
							if (column != null)
							{
								column.IsChecked = true;
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				_logger.Log(exc.ToString(), Category.Exception, Priority.High);
			}
        }

		/// <summary>
		/// Stores the list on the service as ColunmOrderIndex, which GetColumnSetting reads back,
		/// and persists it under Types.ProjectOrderIndex; failures are logged, not thrown.
		/// </summary>
		public void SaveProjectColumnOrder(List<string> orderIndex)
		{
			try
			{
				_projectsService.ColunmOrderIndex = orderIndex;
				_projectsService.SaveGanttChartColumn(Types.ProjectOrderIndex);
			}
			catch(Exception exc)
			{
				_logger.Log(exc.ToString(), Category.Exception, Priority.High);
			}
		}
    }
}
