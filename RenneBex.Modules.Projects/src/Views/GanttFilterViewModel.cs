/*
 * Holds the state of the column-value filter dialog for one Gantt chart field, and applies or
 * clears that filter by publishing events. GetFilterSetting runs from the constructor, after OK,
 * and from the view when the search text is emptied. It rebuilds GanttFilterList and
 * SelectedColumns from the projects service: it reads the filter rows, takes FieldName from the
 * first of them, and decides which rows start selected. The view then edits the rows and
 * SelectedColumns directly. OK publishes FieldName with the selected texts on
 * SetProjectFilterParametres, while Clear publishes only the field name; errors in loading or
 * applying are logged, not rethrown.
 */
namespace RenneBex.Modules.Projects.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Infragistics.Controls.Schedules;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using RenneBex.Infrastructure.Dialogs;
    using RenneBex.Infrastructure.Setting;
    using RenneBex.Infrastructure;
    using RenneBex.Services;

    /// <summary>
    /// Gantt filter view model
    /// </summary>
    public class GanttFilterViewModel : ProjectsViewModelBase
    {
        #region Protected Fields

        protected IProjectReaderService _projectReader;

        #endregion

        #region Defintions

        private IDialogService _dialogService { get; set; }
        private IEventAggregator _eventAggregator { get; set; }
        /// <summary>
        /// Public so the view can read the service's filter rows directly when searching.
        /// </summary>
        public IProjectsService _projectsService { get; set; }
        public string FieldName { get; set; }

        /// <summary>
        /// The setter raises a change only for a new collection reference. The view's search
        /// assigns a new collection, which makes the list box rebind to the matches.
        /// </summary>
        public ObservableCollection<GanttChartRow> _ganttFilterList;
        public ObservableCollection<GanttChartRow> GanttFilterList
        {
            get
            {
                return _ganttFilterList;
            }
            set
            {
                if (_ganttFilterList != value)
                {
                    _ganttFilterList = value;
                    OnPropertyChanged("GanttFilterList");
                }
            }
        }

        /// <summary>Field level filters
        /// </summary>
        public List<string> _selectedColumns;
        /// <summary>
        /// A plain List, so the Add, Remove and Clear calls made by the view raise no change
        /// notification; only assigning a new list does, as GetFilterSetting does.
        /// </summary>
        public List<string> SelectedColumns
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
                    OnPropertyChanged("SelectedColumns");
                }
            }
        }

        #endregion

        // Ok and Cancel command
        public DelegateCommand<RibbonLessDialog> GanttChartColumnOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GanttChartColumnCancelCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GanttFilterViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="projectsService">The projects service.</param>
        /// <param name="projectReader">The project reader.</param>
        /// <param name="logger">The logger.</param>
        public GanttFilterViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _eventAggregator = eventAggregator;
            _dialogService = dialogService;
            _projectsService = projectsService;

            //default command initialization
            GanttChartColumnOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            GanttChartColumnCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            // Loading here fills the rows before the view's constructor reads them to set the
            // select-all box and the buttons.
            GetFilterSetting();
        }

        #region Protected Methods

        /// <summary>
        /// Determines whether this instance [can execute cancel command] the specified dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute cancel command] the specified dialog; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            // Always true, like the OK check, so neither command disables itself; the view turns
            // the buttons on and off instead.
            return true;
        }

        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            // Closes without publishing anything.
            dialog.Close();
        }

        /// <summary>
        /// Determines whether this instance [can execute ok command] the specified dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute ok command] the specified dialog; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Executes the ok command.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            try
            {
                // Sends the field name paired with the checked texts, for example Status with Open
                // and (Empty), for subscribers to apply. The settings are then reloaded before
                // closing. If publishing throws, the error is logged and the dialog stays open.
                var arguments = new KeyValuePair<string, List<string>>(FieldName, SelectedColumns);
                _eventAggregator.GetEvent<SetProjectFilterParametres>().Publish(arguments);
                GetFilterSetting();
                dialog.Close();
            }
            catch (Exception exc)
            {
                _logger.Log(exc.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the filter setting.
        /// </summary>
        public void GetFilterSetting()
        {
            try
            {
                // Fresh instances on each call, so both setters raise change notifications and
                // nothing from an earlier load or search remains.
                SelectedColumns = new List<string>();
                GanttFilterList = new ObservableCollection<GanttChartRow>();
                // Called before the service's ProjectFilterRows, ColumnsFilter and
                // ProjectTaskCollectionForFilter are read below.
                _projectsService.GetGanttChartColumns(Types.ProjectFilter);
                if (_projectsService.ProjectFilterRows != null)
                {
                    // Every row is treated as belonging to the field named by the first row.
                    FieldName = _projectsService.ProjectFilterRows.FirstOrDefault().ColumnName;
                }
                List<string> filteredItems = null;
                // filteredItems only records whether a filter is stored for this field; its
                // contents are not compared with the rows below.
                if (_projectsService.ColumnsFilter != null)
                {
                    if (_projectsService.ColumnsFilter.ContainsKey(FieldName))
                    {
                        filteredItems = _projectsService.ColumnsFilter[FieldName].Values.FirstOrDefault();
                    }
                }
                List<string> newFilteredItems = null;
                // With a stored filter and a task collection, this collects each distinct value of
                // the field across those tasks.
                if ((_projectsService.ProjectTaskCollectionForFilter != null) && (filteredItems != null))
                {
                    newFilteredItems = new List<string>();
                    foreach (ProjectTask task in _projectsService.ProjectTaskCollectionForFilter.Values)
                    {
                        // Reads the property named by FieldName from each task by reflection and
                        // uses its text; null, empty and whitespace values all become (Empty).
                        // Tasks with Status Open, blank and Open give the list Open, (Empty).
                        string taskParam = task.GetType().GetProperty(FieldName).GetValue(task) != null ? task.GetType().GetProperty(FieldName).GetValue(task).ToString() : String.Empty;
                        if (string.IsNullOrEmpty(taskParam) || string.IsNullOrWhiteSpace(taskParam))
                        {
                            taskParam = "(Empty)";
                        }
                        if (!newFilteredItems.Contains(taskParam))
                        {
                            newFilteredItems.Add(taskParam);
                        }
                    }
                }
                foreach (GanttChartRow item in _projectsService.ProjectFilterRows)
                {
                    // With that list, a row is selected when its text is one of those values and
                    // unchecked otherwise, so with Open and (Empty) a row Closed starts unchecked.
                    // Without the list, every row's text is selected and the row's IsChecked is
                    // left as the service set it.
                    if (newFilteredItems != null)
                    {
                        if (newFilteredItems.Contains(item.ColumnText))
                        {
                            SelectedColumns.Add(item.ColumnText);
                        }
                        else
                        {
                            item.IsChecked = false;
                        }
                        
                    }
                    else
                    {
                        SelectedColumns.Add(item.ColumnText);
                    }
                    GanttFilterList.Add(item);
                }
            }
            catch (Exception exception)
            {
                // A failure part way through leaves the lists holding whatever rows were added
                // before it.
                _logger.Log(exception.ToString(), Category.Exception, Priority.High);
            }
        }


        /// <summary>
        /// Clears the filter.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        public void ClearFilter(string fieldName)
        {
            // Only the field name is sent; clearing is left to subscribers of
            // ClearProjectFilterEvent.
            _eventAggregator.GetEvent<ClearProjectFilterEvent>().Publish(fieldName);
        }
        #endregion
    }
}
