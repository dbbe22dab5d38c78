/*
 * Holds the state of a Gantt column filter dialog: the field being filtered, the rows offered and
 * the names currently selected. GetFilterSetting runs at construction and whenever the full list
 * is wanted again. It loads rows from the projects service, works out which values the tasks
 * currently kept for filtering still have, and from that marks the selection. The OK command
 * publishes the field name with the selected names, reloads the rows and closes the dialog. The
 * Clear command closes the dialog and publishes a clear for the field, and the Cancel command only
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Logging;
using System.Windows.Threading;
using Prism.Commands;
using System.Collections.ObjectModel;
using RenneBex.Business;
using Infragistics.Windows.Ribbon;
using System.Windows.Input;
using RenneBex.Infrastructure.Dialogs;
using System.Windows;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using Infragistics.Documents.Excel;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Controls;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivityGanttFilterViewModel : ActivitiesViewModelBase
    {
        #region Protected Fields

        protected IProjectReaderService _projectReader;

        #endregion Protected Fields

        #region Private Fields

        public ObservableCollection<GanttChartRow> _ganttChartFilterList;
        public List<string> _selectedColumns;
        #endregion Private Fields

        #region Private Properties

        private IDialogService _dialogService { get; set; }
        private IEventAggregator _eventAggregator { get; set; }
        public IProjectsService _projectsService { get; set; }

        #endregion Private Properties

        #region public Properties
        public string FieldName { get; set; }
        /// <summary>
        /// Notifies only when a different collection is assigned. Adding to or removing from the
        /// current collection raises nothing here.
        /// </summary>
        public ObservableCollection<GanttChartRow> GanttChartFilterList
        {
            get
            {
                return _ganttChartFilterList;
            }
            set
            {
                if (_ganttChartFilterList != value)
                {
                    _ganttChartFilterList = value;
                    OnPropertyChanged("GanttChartFilterList");
                }
            }
        }

        /// <summary>
        /// Notifies only when a different list is assigned. The view's Add, Remove and Clear calls
        /// on the current list raise no notification.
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

        #region public Delegate commands
        public DelegateCommand<RibbonLessDialog> GanttChartColumnOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GanttChartColumnCancelCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GanttChartFilterClearCommand { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ActivityGanttFilterViewModel class.
        /// </summary>
        public ActivityGanttFilterViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService)
            : base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            _eventAggregator = eventAggregator;
            _dialogService = dialogService;
            _projectsService = projectsService;
            GanttChartColumnOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            GanttChartColumnCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            GanttChartFilterClearCommand = new DelegateCommand<RibbonLessDialog>(ExecuteClearCommand, CanExecuteClearCommand);
            // Loading in the constructor fills the list before the view's constructor reads it to
            // set select-all and the buttons.
            GetFilterSetting();

        }

        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }

        private bool CanExecuteClearCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        private void ExecuteClearCommand(RibbonLessDialog dialog)
        {
            try
            {
                // The dialog is closed before the clear is published for the current FieldName.
                dialog.Close();
                _eventAggregator.GetEvent<ClearFilter>().Publish(FieldName);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            try
            {
                // The event receives the current SelectedColumns list object itself, not a copy.
                KeyValuePair<string, List<string>> filterParamenter = new KeyValuePair<string, List<string>>(FieldName, SelectedColumns);

                _eventAggregator.GetEvent<SetFilterParametres>().Publish(filterParamenter);
                // GetFilterSetting assigns a new SelectedColumns list and does not clear the old
                // one, so the list just published keeps its contents.
                GetFilterSetting();
                dialog.Close();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Any exception inside is logged at high priority, and the lists keep whatever was built
        /// before it.
        /// </summary>
        public void GetFilterSetting()
        {
            try
            {
                // New instances are assigned so the setters notify bindings and earlier lists stay
                // untouched.
                SelectedColumns = new List<string>();
                GanttChartFilterList = new ObservableCollection<GanttChartRow>();
              
                // Asks the service to load the rows for the activity filter; the rows are then
                // read back from ActivityFilterRows.
                _projectsService.GetGanttChartColumns(Types.ActivityFilter);

                if (_projectsService.ActivityFilterRows != null)
                {
                    // The field being filtered is taken from the first row's ColumnName, so every
                    // row is treated as belonging to that field.
                    FieldName = _projectsService.ActivityFilterRows.FirstOrDefault().ColumnName;
                   
                }
                string headerName = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Value.Equals(FieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault().Key;
                var fieldname = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Key == headerName).FirstOrDefault().Value.Name;
                /*Retrieving the "ColumnsFilter" from the projects service.*/
                List<string> filterColumns = null;
                // Only a filter stored under this field's name counts, and only the first value
                // list under it is used.
                if (_projectsService.ColumnsFilter != null && _projectsService.ColumnsFilter.ContainsKey(FieldName))
                {
                    filterColumns = _projectsService.ColumnsFilter[FieldName].Values.FirstOrDefault();
                }

                /*Filtering the inside cells part */
                List<string> activitycells = null;

                // Distinct cell values are gathered only when this field already has a stored
                // filter and the service holds tasks to filter.
                if (_projectsService.TaskCollectionForFilter != null && filterColumns != null)
                {
                    activitycells = new List<string>();
                    foreach (ProjectTask task in _projectsService.TaskCollectionForFilter.Values)
                    {
                        // Reads the property named by FieldName through reflection, so FieldName
                        // must match a ProjectTask property name.
                        string itemvalue = task.GetType().GetProperty(FieldName).GetValue(task) != null ? task.GetType().GetProperty(FieldName).GetValue(task).ToString() : string.Empty;
                        if (itemvalue == null || string.IsNullOrEmpty(itemvalue) || string.IsNullOrWhiteSpace(itemvalue))
                        {
                            // Blank values are gathered as "(Empty)" so they can match the
                            // "(Empty)" row. Example: values "A", "", "B" give "A", "(Empty)",
                            // "B".
                            itemvalue = "(Empty)";
                        }
                        // Each value is kept once, whatever the number of tasks that carry it.
                        if (!activitycells.Contains(itemvalue))
                        {
                            activitycells.Add(itemvalue);
                        }
                    }
                }

                foreach (var filter in _projectsService.ActivityFilterRows)
                {
                    // We need to mark the checked Filter which is available in ColumnsFilter of the projects service, in order to select that in the UI
                    if (activitycells != null)
                    {

                        // A value still present in the tasks is added to the selection, and the
                        // row's own IsChecked is left unchanged.
                        if (activitycells.Contains(filter.ColumnText))
                        {
                            SelectedColumns.Add(filter.ColumnText);
                        }
                        else if (activitycells.Count == 0 && filter.ColumnText == "(Empty)")
                        { filter.IsChecked = true; }
                        else
                        {
                            // Rows whose value no task has any more are unticked and left out of
                            // the selection.
                            filter.IsChecked = false;
                        }
                    }
                    else
                    {
                        // With no stored filter for this field, every row is added to the
                        // selection whatever its IsChecked.
                        SelectedColumns.Add(filter.ColumnText);
                    }
                    // Every row is shown in the list, whether selected or not.
                    GanttChartFilterList.Add(filter);
                }
                }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Publishes the same ClearFilter event as the Clear command, for any field name given,
        /// without closing a dialog.
        /// </summary>
        public void ClearFilter(string fieldName)
        {
            _eventAggregator.GetEvent<ClearFilter>().Publish(fieldName);
        }
        #endregion Constructors
    }
}
