/*
 * Backs a dialog where the user picks which columns a predecessor or successor grid shows and in
 * what order. The constructor chooses the mode from the first view parameter, builds the
 * selectable column list, and then ticks the columns whose visibility is saved. OK saves the order
 * and the visibility through the projects service, reloads them, publishes the chosen columns and
 * closes the dialog; Cancel only closes it. Each read of the service's ColunmOrderIndex comes
 * right after a GetGanttChartColumns call, so the order it reads belongs to the type passed to
 * that call.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneBex.Services;
using RenneBex.Infrastructure.Setting;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Dialogs;
using System;
using System.Linq;
using System.Windows;

namespace RenneBex.Modules.Activities.Views
{
    public class PredecessorSuccessorColumnViewModel : ActivitiesViewModelBase
    {
        protected IProjectReaderService _projectReader;
        private IDialogService _dialogService { get; set; }
        public ObservableCollection<GanttChartColumn> _predecessorSuccessorColumnList;
        public ObservableCollection<GanttChartColumn> PredecessorSuccessorColumnList
        {
            get { return _predecessorSuccessorColumnList; }
            set
            {
                if (_predecessorSuccessorColumnList != value)
                {
                    _predecessorSuccessorColumnList = value;
                    OnPropertyChanged(() => PredecessorSuccessorColumnList);
                }
            }
        }
        /// <summary>
        /// Maps column key to display text for the visible columns, in saved order when one exists;
        /// this map is what OK saves and publishes.
        /// </summary>
        public Dictionary<string, string> _selectedColumns;
        public Dictionary<string, string> SelectedColumns
        {
            get { return _selectedColumns; }
            set
            {
                if (_selectedColumns != value)
                {
                    _selectedColumns = value;
                    OnPropertyChanged(() => SelectedColumns);
                }
            }
        }
        public DelegateCommand<RibbonLessDialog> PredecessorSuccessorOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> PredecessorSuccessorCancelCommand { get; private set; }
        /// <summary>
        /// Saved on OK only when it holds at least one key; when it is null or empty, the stored
        /// order is left untouched.
        /// </summary>
        public List<string> _predecessorSuccessorOrderIndexList;
        public List<string> PredecessorSuccessorOrderIndexList
        {
            get { return _predecessorSuccessorOrderIndexList; }
            set
            {
                if (_predecessorSuccessorOrderIndexList != value)
                {
                    _predecessorSuccessorOrderIndexList = value;
                    OnPropertyChanged(() => PredecessorSuccessorOrderIndexList);
                }
            }
        }

        /// <summary>
        /// Holds the Predecessor or Successor name from Types, or stays null when the constructor
        /// matches neither.
        /// </summary>
        public string _predecessorSuccessorViewTypes;
        public string PredecessorSuccessorViewTypes
        {
            get { return _predecessorSuccessorViewTypes; }
            set
            {
                if (_predecessorSuccessorViewTypes != value)
                {
                    _predecessorSuccessorViewTypes = value;
                    OnPropertyChanged(() => PredecessorSuccessorViewTypes);
                }
            }
        }

        public PredecessorSuccessorColumnViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService) :
            base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            _dialogService = dialogService;
            PredecessorSuccessorOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            PredecessorSuccessorCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            // The mode comes from the first value in parametersLookup, compared by its string
            // form. When the lookup is empty, or the value matches neither name, nothing is loaded
            // and both lists stay null.
            if (ViewParameters.parametersLookup.Values.Count > 0 && ViewParameters.parametersLookup.Values.FirstOrDefault() != null)
            {
                if (ViewParameters.parametersLookup.Values.FirstOrDefault().ToString() == PredecessorSuccessorTypes.Predecessor.ToString())
                {
                    PredecessorSuccessorViewTypes = Types.Predecessor.ToString();
                    // Order matters: the item source must build PredecessorSuccessorColumnList
                    // first, because GetColumnSetting only ticks entries that already exist in it.
                    GanttChartColumnItemsSource(Types.Predecessor, Types.PredecessorOrderIndex);                    
                    GetColumnSetting(Types.Predecessor, Types.PredecessorOrderIndex);
                }
                else if (ViewParameters.parametersLookup.Values.FirstOrDefault().ToString() == PredecessorSuccessorTypes.Successor.ToString())
                {
                    PredecessorSuccessorViewTypes = Types.Successor.ToString();
                    GanttChartColumnItemsSource(Types.Successor, Types.SuccessorOrderIndex);                    
                    GetColumnSetting(Types.Successor, Types.SuccessorOrderIndex);
                }
            }
        }

        /// <summary>
        /// Always true, so the Cancel button is never disabled.
        /// </summary>
        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }

        /// <summary>
        /// Always true, so OK is never disabled.
        /// </summary>
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Any mode other than Predecessor, including a null mode, takes the successor branch.
        /// </summary>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            if (PredecessorSuccessorViewTypes == Types.Predecessor.ToString())
            {
                if (PredecessorSuccessorOrderIndexList != null && PredecessorSuccessorOrderIndexList.Count > 0)
                {
                    // The order is saved before the visibility map, and both saves go through the
                    // same service, whose ColunmOrderIndex and GanttChartColumns properties carry
                    // the data for each save.
                    SavePredecessorSuccessorColumnOrder(PredecessorSuccessorOrderIndexList, Types.PredecessorOrderIndex);
                }
                _projectsService.GanttChartColumns = SelectedColumns;
                _projectsService.SaveGanttChartColumn(Types.Predecessor);
                // GetColumnSetting replaces SelectedColumns with a freshly read map, so
                // subscribers get the stored visibility in stored order, not the dialog's working
                // copy.
                GetColumnSetting(Types.Predecessor, Types.PredecessorOrderIndex);
                _eventAggregator.GetEvent<PredecessorColumnVisibilityEvent>().Publish(SelectedColumns);
            }
            else
            {
                if (PredecessorSuccessorOrderIndexList != null && PredecessorSuccessorOrderIndexList.Count > 0)
                {
                    SavePredecessorSuccessorColumnOrder(PredecessorSuccessorOrderIndexList, Types.SuccessorOrderIndex);
                }
                _projectsService.GanttChartColumns = SelectedColumns;
                _projectsService.SaveGanttChartColumn(Types.Successor);
                GetColumnSetting(Types.Successor, Types.SuccessorOrderIndex);
                // Successor subscribers get their own event type, so predecessor grids do not
                // react to this change.
                _eventAggregator.GetEvent<SuccessorColumnVisibilityEvent>().Publish(SelectedColumns);
            }
            dialog.Close();
        }

        /// <summary>
        /// Builds one unchecked, enabled entry per column. When a saved order exists, the entries
        /// follow that order and only keys known to columnSettingLookup are used. Otherwise every
        /// lookup entry is added in the lookup's own order.
        /// </summary>
        private void GanttChartColumnItemsSource(Types predecessorSuccessorTypes, Types orderIndex)
        {
            PredecessorSuccessorColumnList = new ObservableCollection<GanttChartColumn>();
            // Reset so that a selection from an earlier load does not carry over into this one.
            SelectedColumns = new Dictionary<string, string>();
            try
            {
                // Reads the order stored under the order-index type, for example
                // PredecessorOrderIndex.
                _projectsService.GetGanttChartColumns(orderIndex);
                List<string> lst = _projectsService.ColunmOrderIndex;
                if (lst!=null && lst.Count>0)
                {
                    foreach (var item in lst)
                    {
                        // Matches the saved key to its setting. An unknown key yields the default
                        // pair, whose null Value is skipped.
                        var columnset=PredecessorSuccessorColumnParameters.columnSettingLookup.Where(ee => ee.Key == item.ToString()).FirstOrDefault();
                        if (columnset.Value == null)
                        {
                            continue;
                        }
                        if (columnset.Key == "PROJECT_ID" || columnset.Key == "ACTIVITY_ID" || columnset.Key == "ACTIVITY_NAME" || columnset.Key == "RELATIONS")
                        {
                            PredecessorSuccessorColumnList.Add(new GanttChartColumn()
                            {
                                ColumnText = columnset.Value.Name,
                                ColumnValue = columnset.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                        else
                        {
                            PredecessorSuccessorColumnList.Add(new GanttChartColumn()
                            {
                                ColumnText = columnset.Value.Name,
                                ColumnValue = columnset.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                    }
                }
                else
                {
                    // No saved order, so all known columns are offered.
                    foreach (var item in PredecessorSuccessorColumnParameters.columnSettingLookup)
                    {
                        if (item.Key == "PROJECT_ID" || item.Key == "ACTIVITY_ID" || item.Key == "ACTIVITY_NAME" || item.Key == "RELATIONS")
                        {
                            PredecessorSuccessorColumnList.Add(new GanttChartColumn()
                            {
                                ColumnText = item.Value.Name,
                                ColumnValue = item.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                        else
                        {
                            PredecessorSuccessorColumnList.Add(new GanttChartColumn()
                            {
                                ColumnText = item.Value.Name,
                                ColumnValue = item.Key,
                                IsChecked = false,
                                IsEnabled = true
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves an empty list, so nothing gets ticked later and
                // SelectedColumns stays empty.
                PredecessorSuccessorColumnList = new ObservableCollection<GanttChartColumn>();
            }
        }

        /// <summary>
        /// Puts the order on the service and saves it under the given type. For example,
        /// ["ACTIVITY_ID","RELATIONS"] with PredecessorOrderIndex stores that two-column order for
        /// the predecessor grid.
        /// </summary>
        public void SavePredecessorSuccessorColumnOrder(List<string> orderIndex, Types type)
        {
            _projectsService.ColunmOrderIndex = orderIndex;
            _projectsService.SaveGanttChartColumn(type);
        }

        /// <summary>
        /// Fills SelectedColumns and ticks the list entries. It takes one path when a visibility
        /// map is saved for the mode and another when it is not.
        /// </summary>
        private void GetColumnSetting(Types predecessorSuccessorTypes, Types OrderIndextypes)
        {
            // Called with the mode type, this returns the saved visibility map, keyed by column.
            Dictionary<string, string> columnVisibility = _projectsService.GetGanttChartColumns(predecessorSuccessorTypes);
            SelectedColumns = new Dictionary<string, string>();
            if (columnVisibility != null)
            {
                _projectsService.GetGanttChartColumns(OrderIndextypes);//For OrderIndex
                List<string> lst = _projectsService.ColunmOrderIndex;
                // Example: visibility {ACTIVITY_NAME, ACTIVITY_ID} with order [ACTIVITY_ID,
                // PROJECT_ID, ACTIVITY_NAME] gives SelectedColumns ACTIVITY_ID then ACTIVITY_NAME.
                // PROJECT_ID is skipped because it is not visible, and a visible key missing from
                // the order is left out of the map.
                if (lst != null && lst.Count > 0)
                {
                    if (lst.Count > 0)
                    {
                        foreach (var item in lst)
                        {
                            if (columnVisibility.ContainsKey(item))
                            {
                                SelectedColumns.Add(item, columnVisibility[item]);
                            }
                        }
                    }
                }
                else
                {
                    // Without a saved order, SelectedColumns becomes the very dictionary the
                    // service returned, not a copy.
                    SelectedColumns = columnVisibility;
                }
                
                // Ticks entries using the full visibility map, so a visible key missing from the
                // saved order is still shown as checked. SingleOrDefault expects at most one list
                // entry per key.
                foreach (var item in columnVisibility)
                {
                    GanttChartColumn chartColumn = PredecessorSuccessorColumnList
                    .Where(ee => ee.ColumnValue == item.Key.ToString())
                    .SingleOrDefault();

                    if (chartColumn != null)
                        chartColumn.IsChecked = true;
                }
            }
            else
            {
                // No saved visibility, so the order stored under the mode type is read. Only the
                // four core keys from it become selected.
                _projectsService.GetGanttChartColumns(predecessorSuccessorTypes);
                List<string> lst = _projectsService.ColunmOrderIndex;
                if (lst != null)
                {
                    // An empty order list leaves SelectedColumns empty, and no checkbox is ticked
                    // on this path.
                    if (lst.Count > 0)
                    {
                        foreach (var item in lst)
                        {
                            if (item == "PROJECT_ID" || item == "ACTIVITY_ID" || item == "ACTIVITY_NAME" || item == "RELATIONS")
                            {
                                var columnset = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(ee => ee.Key == item).FirstOrDefault();
                                // Reads Value.Name, so each of the four core keys must be present
                                // in columnSettingLookup.
                                SelectedColumns.Add(item, columnset.Value.Name);
                            }
                        }
                    }
                }
                else
                {
                    // With no order either, the four core columns become the default selection, in
                    // this fixed order.
                    string[] stringArray = { "PROJECT_ID", "ACTIVITY_ID", "ACTIVITY_NAME", "RELATIONS" };
                    foreach (var item in stringArray)
                    {
                        var columnsetting = PredecessorSuccessorColumnParameters.columnSettingLookup.Where(ee => ee.Key == item).FirstOrDefault();
                        SelectedColumns.Add(item, columnsetting.Value.Name);
                    }
                }
            }
        }
    }
}
