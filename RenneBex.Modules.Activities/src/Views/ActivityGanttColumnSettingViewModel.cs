/*
 * A dialog view model for choosing which activity Gantt chart columns are shown and in what order.
 * Building it calls GetColumnSetting, which reads the saved column order and saved selection from
 * the projects service and turns them into a checkbox list plus a key-to-text dictionary. The OK
 * command writes the order and selection back through the same service, rebuilds the list from
 * what was just saved, and publishes the selection to subscribers. Cancel only closes the dialog.
 * Failures are logged instead of being rethrown.
 */
using RenneBex.Infrastructure.Dialogs;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneBex.Business;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using System.ComponentModel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.DataPresenter.Events;
using RenneBex.Infrastructure;
using Infragistics;
using Infragistics.Windows.Controls;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using System.Data;

namespace RenneBex.Modules.Activities.Views
{
    public class ActivityGanttColumnSettingViewModel : ActivitiesViewModelBase
    {
        #region Private fields
        protected IProjectReaderService _projectReader;
        private IDialogService _dialogService { get; set; }
        public List<string> _activityOrderIndexList;
        public ObservableCollection<GanttChartColumn> _ganttChartColumnList;
        public Dictionary<string, string> _selectedColumns;
        #endregion

        #region Public properties 
        /// <summary>
        /// Order of column keys to be saved on OK. The save is skipped while this is null or empty.
        /// </summary>
        public List<string> ActivityOrderIndexList
        {
            get { return _activityOrderIndexList; }
            set
            {
                if (_activityOrderIndexList != value)
                {
                    _activityOrderIndexList = value;
                    OnPropertyChanged("ActivityOrderIndexList");
                }
            }
        }

        public ObservableCollection<GanttChartColumn> GanttChartColumnList
        {
            get { return _ganttChartColumnList; }
            set
            {
                if (_ganttChartColumnList != value)
                {
                    _ganttChartColumnList = value;
                    OnPropertyChanged("GanttChartColumnList");
                }
            }
        }

        /// <summary>
        /// Column key mapped to header text for every column that is shown. This is both what gets
        /// saved and what gets published.
        /// </summary>
        public Dictionary<string, string> SelectedColumns
        {
            get { return _selectedColumns; }
            set
            {
                if (_selectedColumns != value)
                {
                    _selectedColumns = value;
                    OnPropertyChanged("SelectedColumns");
                }
            }
        }

        public DelegateCommand<RibbonLessDialog> GanttChartColumnOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GanttChartColumnCancelCommand { get; private set; }
        #endregion

        #region Public properties 
        public ActivityGanttColumnSettingViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService)
            : base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            this._dialogService = dialogService;
            GanttChartColumnOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            GanttChartColumnCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            // The list is built here so it is already filled when the dialog binds to it.
            GetColumnSetting();
        }
        #endregion

        #region Private Methods
        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }
        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }
        /// <summary>
        /// If any step throws, the catch logs the error and the dialog stays open, because Close is
        /// the last step.
        /// </summary>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            try
            {
                if (this.ActivityOrderIndexList != null && this.ActivityOrderIndexList.Count > 0)
                {
                    // SaveActivityColumnOrder catches its own errors, so a failed order save does
                    // not stop the column selection from being saved.
                    SaveActivityColumnOrder(ActivityOrderIndexList);
                }
                _projectsService.GanttChartColumns = SelectedColumns;
                _projectsService.SaveGanttChartColumn(Types.Activity);
                // GetColumnSetting replaces SelectedColumns with a new dictionary. The event below
                // therefore carries the selection rebuilt from the saved settings, not the
                // instance handed to GanttChartColumns.
                GetColumnSetting();
                _eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Publish(SelectedColumns);
                dialog.Close();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        private void GetColumnSetting()
        {
            // New instances raise PropertyChanged so bindings switch over. If an exception
            // interrupts the build, the lists are left only partly filled.
            this.GanttChartColumnList = new ObservableCollection<GanttChartColumn>();
            this.SelectedColumns = new Dictionary<string, string>();
            try
            {
                // Getting Columns which are selected by the user
                var dict = _projectsService.GetGanttChartColumns(Types.Activity);
                // The return value is not used. The order comes from ColunmOrderIndex, which is
                // read after this call.
                _projectsService.GetGanttChartColumns(Types.ActivityOrderIndex);
                var orderIndex = _projectsService.ColunmOrderIndex;
                if (orderIndex != null)
                {
                    foreach (var item in orderIndex)
                    {
                        // An order entry with no lookup match yields the default pair, whose null
                        // Value is skipped, and the rest of the list is built.
                        var col = ActivityGanttColumnParameters.columnSettingLookup.Where(ee => ee.Key == item.ToString()).FirstOrDefault();
                        if (col.Value == null)
                        {
                            continue;
                        }
                        // These four columns are always checked and locked, and they always go
                        // into SelectedColumns with their lookup name, whatever was saved. For
                        // example, START appears checked and disabled even if the saved selection
                        // lacks it.
                        if (col.Key == "ACTIVITY_ID" || col.Key == "ACTIVITY_NAME" || col.Key == "FINISH" || col.Key == "START")
                        {
                            GanttChartColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = col.Value.Name,
                                ColumnValue = col.Key,
                                IsChecked = true,
                                IsEnabled = false
                            });
                            // Dictionary.Add throws on a repeated key. A key listed twice in the
                            // order therefore ends the build in the catch block.
                            SelectedColumns.Add(item, col.Value.Name);
                        }
                        else
                        {
                            GanttChartColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = col.Value.Name,
                                ColumnValue = col.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                            // Optional columns join SelectedColumns only when the saved selection
                            // has them, and they take the saved text rather than the lookup name.
                            if (dict != null && dict.ContainsKey(item))
                            {
                                SelectedColumns.Add(item, dict[item]);
                            }
                        }
                    }
                }

                // Saved keys that are missing from the order list find no entry here. They are
                // neither checked nor added to SelectedColumns.
                if (dict != null)
                {
                    foreach (var item in dict)
                    {
                        // SingleOrDefault throws if two list entries share a ColumnValue, and that
                        // error is caught and logged below.
                        var data = this.GanttChartColumnList.Where(ee => ee.ColumnValue == item.Key.ToString()).SingleOrDefault();
                        if (data != null)
                        {
                            data.IsChecked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// The same save call as the column selection is used, with the type argument deciding what
        /// is written. The order has to be placed in ColunmOrderIndex before that call.
        /// </summary>
        public void SaveActivityColumnOrder(List<string> orderIndex)
        {
            try
            {
                _projectsService.ColunmOrderIndex = orderIndex;
                _projectsService.SaveGanttChartColumn(Types.ActivityOrderIndex);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion
    }
}
