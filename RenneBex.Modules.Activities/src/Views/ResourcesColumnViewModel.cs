/*
 * Backs a dialog where the user picks and orders the columns shown for resources. When the first
 * view parameter names Resources, the constructor builds ResourcesColumnList from the column
 * lookup in the saved order, then GetColumnSetting fills SelectedColumns and ticks the saved
 * columns. The OK command writes the order list and selected columns through the projects service,
 * reloads them and publishes ResourcesColumnVisibilityEvent with the result. Both commands close
 * the dialog passed as their parameter. The saved order is read from the service's
 * ColunmOrderIndex right after a GetGanttChartColumns call for ResourcesOrderIndex.
 */
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace RenneBex.Modules.Activities.Views
{
    public class ResourcesColumnViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// The public backing fields can be written directly, which skips the OnPropertyChanged
        /// call the matching properties make.
        /// </summary>
        protected IProjectReaderService _projectReader;
        public ObservableCollection<GanttChartColumn> _resourcesColumnList;
        public Dictionary<string, string> _selectedColumns;
        public List<string> _resourcesOrderIndexList;
        public string _resourcesViewTypes;

        private IDialogService _dialogService { get; set; }

        /// <summary>
        /// Setters compare by reference, so adding to or removing from the current collection
        /// raises no change notification; only assigning a different instance does.
        /// </summary>
        public ObservableCollection<GanttChartColumn> ResourcesColumnList
        {
            get { return _resourcesColumnList; }
            set
            {
                if (_resourcesColumnList != value)
                {
                    _resourcesColumnList = value;
                    OnPropertyChanged("ResourcesColumnList");
                }
            }
        }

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

        /// <summary>
        /// Both commands take the dialog as their parameter and can always execute.
        /// </summary>
        public DelegateCommand<RibbonLessDialog> ResourcesOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> ResourcesCancelCommand { get; private set; }

        public List<string> ResourcesOrderIndexList
        {
            get { return _resourcesOrderIndexList; }
            set
            {
                if (_resourcesOrderIndexList != value)
                {
                    _resourcesOrderIndexList = value;
                    OnPropertyChanged("ResourcesOrderIndexList");
                }
            }
        }

        public string ResourcesViewTypes
        {
            get { return _resourcesViewTypes; }
            set
            {
                if (_resourcesViewTypes != value)
                {
                    _resourcesViewTypes = value;
                    OnPropertyChanged("ResourcesViewTypes");
                }
            }
        }


        #region Constructor
        public ResourcesColumnViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger,
       IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService)
          : base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            _dialogService = dialogService;
            ResourcesOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            ResourcesCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            // Nothing is loaded unless the first lookup value's text equals Types.Resources, so
            // for other views the lists stay null and OK only closes the dialog.
            if (ViewParameters.parametersLookup.Values.Count > 0)
            {
                if (ViewParameters.parametersLookup.Values.FirstOrDefault() != null && ViewParameters.parametersLookup.Values.FirstOrDefault().ToString() == Types.Resources.ToString())
                {
                    ResourcesViewTypes = Types.Resources.ToString();
                    // Must run before GetColumnSetting, which looks up and ticks items in
                    // ResourcesColumnList and would fail on a null list.
                    GanttChartColumnItemsSource(Types.Resources);
                    GetColumnSetting(Types.Resources);
                }
            }
        }
        #endregion

        #region Commands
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
        /// Saves the order, then the columns, then reloads, so SelectedColumns as published is the
        /// rebuilt dictionary from GetColumnSetting, not the one the dialog edited.
        /// </summary>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            if (ResourcesViewTypes == Types.Resources.ToString())
            {
                // A null or empty order list is not saved, leaving the stored order unchanged.
                if (ResourcesOrderIndexList != null)
                    if (ResourcesOrderIndexList.Count > 0)
                        SaveResourcesColumnOrder(ResourcesOrderIndexList, Types.ResourcesOrderIndex);
                // The selected columns are handed over through the service property, and
                // SaveGanttChartColumn then persists them for Resources.
                _projectsService.GanttChartColumns = SelectedColumns;
                _projectsService.SaveGanttChartColumn(Types.Resources);
                GetColumnSetting(Types.Resources);
                _eventAggregator.GetEvent<ResourcesColumnVisibilityEvent>().Publish(SelectedColumns);
            }
            // Runs whatever the view type, so the dialog always closes.
            dialog.Close();
        }
        #endregion
        /// <summary>
        /// Every column is added unchecked and enabled; which ones are ticked is decided afterwards
        /// by GetColumnSetting.
        /// </summary>
        private void GanttChartColumnItemsSource(Types resourcesTypes)
        {
            ResourcesColumnList = new ObservableCollection<GanttChartColumn>();
            SelectedColumns = new Dictionary<string, string>();
            try
            {
                // The return value is ignored; this call is made so that ColunmOrderIndex holds
                // the resources order when read below.
                _projectsService.GetGanttChartColumns(Types.ResourcesOrderIndex);

                List<string> list = _projectsService.ColunmOrderIndex;
                if (list != null && list.Count > 0)
                {
                    // Columns follow the saved order, and lookup keys absent from that list are
                    // left out of the dialog.
                    foreach (string item in list)
                    {
                        // An order entry with no matching lookup key yields a default pair, which
                        // is skipped.
                        var pair = ResourceColumnParameters.columnSettingLookup.Where(ee => ee.Key == item.ToString()).FirstOrDefault();
                        if (pair.Value == null)
                        {
                            continue;
                        }
                        if (pair.Key == "RESOURCE_CODE" || pair.Key == "RESOURCE_NAME" || pair.Key == "EMPLOYEE_CODE" || pair.Key == "TITLE")
                        {
                            ResourcesColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = pair.Value.Name,
                                ColumnValue = pair.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                        else
                        {
                            ResourcesColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = pair.Value.Name,
                                ColumnValue = pair.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                    }
                }
                else
                {
                    // With no saved order, every lookup entry is listed in the lookup's own
                    // enumeration order.
                    foreach (var pair in ResourceColumnParameters.columnSettingLookup)
                    {
                        if (pair.Key == "RESOURCE_CODE" || pair.Key == "RESOURCE_NAME" || pair.Key == "EMPLOYEE_CODE" || pair.Key == "TITLE")
                        {
                            ResourcesColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = pair.Value.Name,
                                ColumnValue = pair.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                        else
                        {
                            ResourcesColumnList.Add(new GanttChartColumn
                            {
                                ColumnText = pair.Value.Name,
                                ColumnValue = pair.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure leaves an empty column list, while SelectedColumns stays the empty
                // dictionary created above.
                ResourcesColumnList = new ObservableCollection<GanttChartColumn>();
            }
        }

        public void SaveResourcesColumnOrder(List<string> orderIndex, Types type)
        {
            _projectsService.ColunmOrderIndex = orderIndex;
            _projectsService.SaveGanttChartColumn(type);
        }

        /// <summary>
        /// Builds SelectedColumns from the columns saved for the given type, ordered by the saved
        /// resources order, and ticks matching entries in ResourcesColumnList.
        /// </summary>
        private void GetColumnSetting(Types type)
        {
            Dictionary<string, string> lookupColumns = _projectsService.GetGanttChartColumns(type);
            SelectedColumns = new Dictionary<string, string>();
            if (lookupColumns != null)
            {
                _projectsService.GetGanttChartColumns(Types.ResourcesOrderIndex);
                List<string> list = _projectsService.ColunmOrderIndex;
                // A null or empty order list copies the saved columns unordered.
                if (list != null && list.Count > 0)
                {
                    if (list.Count > 0)
                    {
                        // For example, order [TITLE, RESOURCE_CODE] with saved {RESOURCE_CODE,
                        // NOTE} gives SelectedColumns {RESOURCE_CODE} only, since NOTE is not in
                        // the order list and TITLE was not saved.
                        foreach (string item in list)
                        {
                            if (lookupColumns.ContainsKey(item))
                            {
                                SelectedColumns.Add(item, lookupColumns[item]);
                            }
                        }
                    }
                }
                else
                {
                    // Assigns the service's dictionary itself rather than a new one, so later
                    // changes to SelectedColumns reach that same instance.
                    SelectedColumns = lookupColumns;
                }

                // Ticks by the saved keys, not by SelectedColumns, so in the example above NOTE is
                // still ticked; SingleOrDefault throws if two list entries share a ColumnValue.
                foreach (var item in lookupColumns)
                {
                    var columnDataItem = ResourcesColumnList.Where(ee => ee.ColumnValue == item.Key.ToString()).SingleOrDefault();
                    if (columnDataItem != null)
                    {
                        columnDataItem.IsChecked = true;
                    }
                }

            }
            else
            {
                // With nothing saved for the type, the selection falls back to the four default
                // columns.
                _projectsService.GetGanttChartColumns(Types.ResourcesOrderIndex);
                List<string> list = _projectsService.ColunmOrderIndex;
                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        foreach (string item in list)
                        {
                            // Only the four default keys are taken from the order list, in its
                            // order; Dictionary.Add throws if the list repeats one of them.
                            if (item == "RESOURCE_CODE" || item == "RESOURCE_NAME" || item == "EMPLOYEE_CODE" || item == "TITLE")
                            {
                                // Relies on each default key being present in columnSettingLookup,
                                // since a missing key yields a default pair whose Value is null.
                                var pair = ResourceColumnParameters.columnSettingLookup.Where(ee => ee.Key == item).FirstOrDefault();
                                SelectedColumns.Add(item, pair.Value.Name);
                            }
                        }
                    }
                }
                else
                {
                    // A null order list gives the four defaults in this fixed order, while a
                    // non-null empty list leaves SelectedColumns empty.
                    string[] colunms = new string[] { "RESOURCE_CODE", "RESOURCE_NAME", "EMPLOYEE_CODE", "TITLE" };
                    foreach (string item in colunms)
                    {
                        var pair = ResourceColumnParameters.columnSettingLookup.Where(ee => ee.Key == item).FirstOrDefault();
                        SelectedColumns.Add(item, pair.Value.Name);
                    }
                }
            }
        }
    }
}
