/*
 * Code-behind for a settings view that lets the user choose between a WBS layout and a Group By
 * layout and, in Group By mode, pick a column and a date interval row by row in an Infragistics
 * XamGrid. The view model carries the radio choice, the saved GroupByModelList and the grid rows;
 * the constructor reads them to restore the radio state and to strip already-used columns from
 * each row's combo list. While the user edits, a column picked in one row is removed from the
 * other rows' lists, and a column that is released is added back in sorted order. Two
 * event-aggregator events drive saving the rows into GroupByModelList and deleting the selected
 * rows.
 */
using Infragistics.Windows.Editors;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Resources;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using System.Linq;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for GroupBySettingView.xaml
    /// </summary>
    public partial class GroupBySettingView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Used only in the constructor, to subscribe to the two events below.
        /// </summary>
        public IEventAggregator _eventAggregator;
        public GroupBySettingView(GroupBySettingViewModel viewModel, IEventAggregator eventAggregator) : base(viewModel, eventAggregator)
        {
            InitializeComponent();
            this._eventAggregator = eventAggregator;
            // Other code publishes these events; GetGroupByData then copies the grid into the view
            // model, and DeleteGroupByRow removes the selected rows. Neither handler reads the
            // string payload.
            _eventAggregator.GetEvent<GroupByGridRecordEvent>().Subscribe(GetGroupByData);
            _eventAggregator.GetEvent<DeleteGroupByRecordEvent>().Subscribe(DeleteGroupByRow);

            // Both calls read the view model through DataContext, so they rely on it already
            // holding a GroupBySettingViewModel. The radio state is set first, then the combo
            // lists of the loaded rows are trimmed.
            SetGroupByType();
            GroupByComboBoxItemsSetting();
        }

        /// <summary>
        /// Restores the radio buttons and visibility from SelectedRadiobutton. Only the exact text
        /// "Group By" selects grouping; any other value, including null, selects WBS and collapses
        /// the grid with its Delete and Default buttons.
        /// </summary>
        private void SetGroupByType()
        {
            var model = this.DataContext as GroupBySettingViewModel;
            var selectionType = model.SelectedRadiobutton;
            if (selectionType == "Group By")
            {
                WBS.IsChecked = false;
                GroupBy.IsChecked = true;
                this._groupbyXamGrid.Visibility = Visibility.Visible;
                this.groupByDeleteButton.Visibility = Visibility.Visible;
                this.groupByDefaultButton.Visibility = Visibility.Visible;
            }
            else
            {
                GroupBy.IsChecked = false;
                WBS.IsChecked = true;
                this._groupbyXamGrid.Visibility = Visibility.Collapsed;
                this.groupByDeleteButton.Visibility = Visibility.Collapsed;
                this.groupByDefaultButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the grid and its buttons and stores the clicked button's Content text in the view
        /// model. SetGroupByType later compares that text with "Group By", so the Content must
        /// match it for the choice to be restored.
        /// </summary>
        private void GroupBy_Click(object sender, RoutedEventArgs e)
        {
            this._groupbyXamGrid.Visibility = Visibility.Visible;
            this.groupByDeleteButton.Visibility = Visibility.Visible;
            this.groupByDefaultButton.Visibility = Visibility.Visible;
            var radioBtn = sender as RadioButton;
            GroupBySettingViewModel model = this.DataContext as GroupBySettingViewModel;
            model.SelectedRadiobutton = radioBtn.Content.ToString();
        }

        /// <summary>
        /// Mirror of GroupBy_Click: hides the grid and buttons and stores the WBS button's text,
        /// which SetGroupByType handles like any value other than "Group By".
        /// </summary>
        private void WBS_Click(object sender, RoutedEventArgs e)
        {
            this._groupbyXamGrid.Visibility = Visibility.Collapsed;
            this.groupByDeleteButton.Visibility = Visibility.Collapsed;
            this.groupByDefaultButton.Visibility = Visibility.Collapsed;
            var radioBtn = sender as RadioButton;
            GroupBySettingViewModel model = this.DataContext as GroupBySettingViewModel;
            model.SelectedRadiobutton = radioBtn.Content.ToString();
        }

        /// <summary>
        /// Runs when a row's column combo changes. It offers interval choices if the new column is
        /// a date, removes the new column from the other rows' lists and returns the replaced
        /// column to them. Exceptions are caught and ignored, so a null SelectedValue, whose
        /// ToString throws, simply ends the handler.
        /// </summary>
        private void XamComboEditor_SelectedItemChanged(object sender, Infragistics.Controls.Editors.SelectionChangedEventArgs e)
        {
            try
            {
                var model = this.DataContext;
                var xamEditor = (Infragistics.Controls.Editors.XamComboEditor)sender;
                var xceValue = ((Infragistics.Controls.Editors.XamComboEditor)sender).SelectedValue.ToString();
                if (!string.IsNullOrEmpty(xceValue))
                {                    
                    // Only these nine date columns get a group interval. Picking any other column
                    // leaves the row's existing interval list and visibility unchanged.
                    if (xceValue.ToString() == ResourceStrings.ActivityGantt_Start_Text || xceValue.ToString() == ResourceStrings.ActivityGantt_Finish_Text
                        || xceValue.ToString() == ResourceStrings.ActivityGantt_Added_Date_Text || xceValue.ToString() == ResourceStrings.ActivityGantt_Actual_Finish_Text
                        || xceValue.ToString() == ResourceStrings.ActivityGantt_Early_Finish_Text || xceValue.ToString() == ResourceStrings.ActivityGantt_Early_Start_Text
                        || xceValue.ToString() == ResourceStrings.ActivityGantt_Late_Finish_Text || xceValue.ToString() == ResourceStrings.ActivityGantt_Late_Start_Text
                        || xceValue.ToString() == ResourceStrings.ActivityGantt_Actual_Start_Text)
                    {
                        // The editor's DataContext is expected to be the row's GroupByData;
                        // anything else skips the interval setup.
                        var gridRow = xamEditor.DataContext as GroupBySettingViewModel.GroupByData;
                        if (gridRow != null)
                        {
                            // A fresh collection replaces the row's interval choices each time a
                            // date column is picked, so repeated picks never stack duplicate
                            // entries. The stored interval is the ColumnText, the GroupInterval
                            // name (for example "Month"), as the Gantt view looks it up.
                            gridRow.GroupIntervalList = new ObservableCollection<GanttChartColumn>();
                            // ColumnValue runs from "0" for None to "5" for Year in the order
                            // added, so Week gets "4" and comes after Quarter rather than after
                            // Day.
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.None.ToString(),
                                ColumnValue = "0"
                            });
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.Day.ToString(),
                                ColumnValue = "1"
                            });
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.Month.ToString(),
                                ColumnValue = "2"
                            });
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.Quarter.ToString(),
                                ColumnValue = "3"
                            });
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.Week.ToString(),
                                ColumnValue = "4"
                            });
                            gridRow.GroupIntervalList.Add(new GanttChartColumn
                            {
                                ColumnText = GroupInterval.Year.ToString(),
                                ColumnValue = "5"
                            });
                            // The interval picker for this row is shown here and is not hidden
                            // again by this handler.
                            gridRow.GroupIntervalVisibility = Visibility.Visible;
                        }
                    }
                    // Finds the index of the first selected grid row. It stays -1 when no row is
                    // selected, and then no other row's list is trimmed.
                    int selectedIndex = -1;
                    foreach (var item in this._groupbyXamGrid.SelectionSettings.SelectedRows)
                    {
                        if (item != null)
                        {
                            var row = item as Row;
                            selectedIndex = row.Index;
                            break;
                        }
                    }
                    var dataList = (this._groupbyXamGrid.ItemsSource as ObservableCollection<GroupBySettingViewModel.GroupByData>);
                    int i = 0;
                    foreach (var item in dataList)                    
                    {
                        // Every row except the selected one loses the chosen column; for example,
                        // choosing Start with row 1 selected in a three-row grid removes Start
                        // from rows 0 and 2. If a row lacks the entry, FirstOrDefault gives null
                        // and Remove finds nothing.
                        if (selectedIndex != -1 && selectedIndex != i)
                        {                           
                            var groupByComboItems = item.GroupByList;
                            var availableTypePalette = groupByComboItems
                               .Where(ee => ee.ColumnText == xceValue.ToString())
                               .FirstOrDefault();
                            item.GroupByList.Remove(availableTypePalette);
                        }
                        i++;
                    }
                    // The column this row held before is offered again to the other rows.
                    foreach (var removedItem in e.RemovedItems)
                    {
                        var previousColumn = removedItem as GanttChartColumn;
                        // Skipping a column equal to the new value keeps it from being offered
                        // back right after it was taken.
                        if (previousColumn != null && previousColumn.ColumnText != xceValue)
                        {
                            AddComboBoxItemOnDelete(previousColumn.ColumnText);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds GroupByModelList from scratch in grid row order, keeping only rows with a
        /// chosen column and pairing each with its interval; rows left blank are dropped. The
        /// string argument is not read.
        /// </summary>
        public void GetGroupByData(string str)
        {
            var model = this.DataContext as GroupBySettingViewModel;
            model.GroupByModelList = new List<GroupByColumnModel>();
            foreach (var item in this._groupbyXamGrid.ItemsSource)
            {
                var grpBy = ((GroupBySettingViewModel.GroupByData)item).SelectedGroupBy;
                if (!string.IsNullOrEmpty(grpBy))
                {
                    var interval = ((GroupBySettingViewModel.GroupByData)item).SelectedGroupInterval;
                    model.GroupByModelList.Add(new GroupByColumnModel
                    {
                       GroupBy = grpBy,
                       GroupbyInterval = interval
                    });
                }
            }
        }

        /// <summary>
        /// Handles the delete event for every selected row. Each record is added to
        /// SelectedDeleteRecord, but only rows with a chosen column are removed from the grid.
        /// After each removal the saved list is rebuilt and the freed column goes back into the
        /// remaining rows' lists. Exceptions end the loop without notice.
        /// </summary>
        void DeleteGroupByRow(string str)
        {
            try
            {
                var model = this.DataContext as GroupBySettingViewModel;
                foreach (var item in this._groupbyXamGrid.SelectionSettings.SelectedRows)
                {
                    if (item != null)
                    {
                        var row = item as Row;
                        var record = row.Data as GroupBySettingViewModel.GroupByData;
                        // This runs before the empty-column check, so a blank row is recorded for
                        // deletion while it stays in the grid.
                        model.SelectedDeleteRecord.Add(record);
                        if (!string.IsNullOrEmpty(record.SelectedGroupBy))
                        {
                            this._groupbyXamGrid.Rows.Remove(row);
                            GetGroupByData("");
                            AddComboBoxItemOnDelete(record.SelectedGroupBy);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the saved GroupByModelList to freshly loaded rows. For each saved column it
        /// finds the first row in GroupByDataList holding that column and removes the column from
        /// every other row of the grid's ItemsSource, so a column held by one row is not offered in
        /// the others.
        /// </summary>
        void GroupByComboBoxItemsSetting()
        {
            try
            {
                var model = this.DataContext as GroupBySettingViewModel;
                var groupByList = model.GroupByModelList;
                if (groupByList.Count > 0)
                {
                    for (int i = 0; i < groupByList.Count; i++)
                    {
                        var groupByModeltem = groupByList[i];
                        var mainGrid = model.GroupByDataList;
                        GroupBySettingViewModel.GroupByData parentGroupByData = null;
                        // Rows are matched by SelectedGroupBy text; a saved column that no row
                        // holds is skipped.
                        foreach(var item in mainGrid)
                        {
                            if(item.SelectedGroupBy== groupByModeltem.GroupBy)
                            {
                                parentGroupByData = item;
                                break;
                            }
                        }
                        GanttChartColumn chieldGroupByData = null;
                        if (parentGroupByData!=null)
                        {
                            var dataList = (this._groupbyXamGrid.ItemsSource as ObservableCollection<GroupBySettingViewModel.GroupByData>);
                            foreach(var item in dataList)
                            {
                                // This is a reference comparison, so the owner row keeps its entry
                                // only when GroupByDataList and the grid's ItemsSource hold the
                                // same row objects.
                                if (item != parentGroupByData)
                                {
                                    var datalistComboItems = item.GroupByList;
                                    chieldGroupByData = datalistComboItems
                                       .Where(ee => ee.ColumnText == parentGroupByData.SelectedGroupBy)
                                       .FirstOrDefault();
                                    item.GroupByList.Remove(chieldGroupByData);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Marking the preview event handled stops the wheel from reaching a closed editor, so
        /// scrolling over it cannot change its selection. With the drop-down open, the wheel event
        /// passes through.
        /// </summary>
        private void XamComboEditor_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var xamEditor = (Infragistics.Controls.Editors.XamComboEditor)sender;
            if (xamEditor.IsDropDownOpen)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same rule, but a sender that is not a XamComboEditor is treated as closed and the wheel
        /// is blocked, where the handler above would throw on its cast.
        /// </summary>
        private void XamComboEditor_PreviewMouseWheel_1(object sender, MouseWheelEventArgs e)
        {
            var xamEditor = sender as Infragistics.Controls.Editors.XamComboEditor;
            if (xamEditor != null && xamEditor.IsDropDownOpen)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns a column to the combo list of each row that lacks it, finding its ColumnValue
        /// through the lookup entry whose Name matches. If no entry matches, the default pair's
        /// Key, null, is stored. Rows that already offer the column are left alone, so a second
        /// call adds no duplicate.
        /// </summary>
        void AddComboBoxItemOnDelete(string selectedGroupByText)
        {
            try
            {
                if (!string.IsNullOrEmpty(selectedGroupByText))
                {
                    var dataList = (this._groupbyXamGrid.ItemsSource as ObservableCollection<GroupBySettingViewModel.GroupByData>);
                    foreach (var rowItem in dataList)
                    {
                        var groupByComboItems = rowItem.GroupByList;
                        var availableTypePalette = groupByComboItems
                           .Where(ee => ee.ColumnText == selectedGroupByText)
                           .FirstOrDefault();
                        if (availableTypePalette == null)
                        {
                            var cmbBoxItem = new GanttChartColumn();
                            cmbBoxItem.ColumnText = selectedGroupByText;
                            var dictionary = ActivityGanttColumnParameters.columnSettingLookup;
                            var columnId = dictionary.Where(ee => ee.Value.Name == selectedGroupByText).FirstOrDefault().Key;
                            cmbBoxItem.ColumnValue = columnId;
                            rowItem.GroupByList.Add(cmbBoxItem);                            
                            // The list is replaced with a copy sorted by ColumnText, so a returned
                            // column takes its alphabetical place; for example, Duration and Start
                            // plus a returned Finish become Duration, Finish, Start.
                            rowItem.GroupByList = new ObservableCollection<GanttChartColumn>(rowItem.GroupByList.OrderBy(ee => ee.ColumnText));
                        }
                    }
                }
            }
            catch (Exception)
            { 
            }            
        }
    }
}
