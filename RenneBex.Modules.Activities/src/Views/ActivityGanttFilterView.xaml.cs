/*
 * Backs a filter dialog that lists the distinct values of one Gantt column as check boxes and
 * keeps the view model's selected names in step with the ticks. Rows come from the view model's
 * GanttChartFilterList. A select-all box and the per-row boxes drive each other through their
 * Checked and Unchecked handlers, and a shared flag tells a deliberate select-all untick apart
 * from one caused by unticking a single row. The search box narrows the rows by a case-insensitive
 * substring match and rebuilds the selection from the rows shown. The OK and Clear buttons are
 * enabled or disabled to match whether anything is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneBex.Infrastructure;
using Prism;
using Prism.Events;
using RenneBex.Infrastructure.Setting;
using Prism.Logging;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using RenneBex.Services;
using RenneBex.Infrastructure.Dialogs;
using Prism.Commands;
using System.Xml.Linq;
using System.Windows.Threading;
using Infragistics.Documents.Excel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivityGanttFilterView.xaml
    /// </summary>
    public partial class ActivityGanttFilterView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Set to true when a single row is unticked and reset only when select-all is ticked, so
        /// SelectAllColumnCheckBox_Unchecked can tell whether to untick every row.
        /// </summary>
        public bool _toggelFlag = false;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ActivityGanttFilterView class.
        /// </summary>
        public ActivityGanttFilterView(ActivityGanttFilterViewModel viewModel, IEventAggregator eventAggregator)
            : base(viewModel, eventAggregator)
        {
            InitializeComponent();
            // Focus is set on Loaded because the search box cannot take focus before the view is
            // shown.
            this.Loaded += ActivityGanttFilterView_Loaded;
            // An empty list also counts as all selected, since CheckAllColumnsSelected returns
            // true when no row is unticked.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
            // Runs after InitializeComponent, so DataContext and the buttons already exist when it
            // reads them.
            SetOkClearVisibilty();
        }

        #endregion Constructors

        #region Private Methods

        private void ActivityGanttFilterView_Loaded(object sender, RoutedEventArgs e)
        {
            txtNameToSearch.Focus();
        }
        private void SetOkClearVisibilty()
        {
            ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;

            // With no rows there is nothing to apply or clear, so both buttons are disabled.
            if (viewmodel.GanttChartFilterList.Count == 0)
            {
                okBtn.IsEnabled = false;
                clearBtn.IsEnabled = false;
            }
            else
            {
                okBtn.IsEnabled = true;
                clearBtn.IsEnabled = true;
                txtNameToSearch.Focus();
            }
        }

        /// <summary>
        /// Builds one GanttChartRow per tuple in the service's FilterParameters. When a column
        /// filter is stored, its value list overrides each tuple's own checked flag.
        /// </summary>
        private void FillFilterCollection()
        {
            ActivityGanttFilterViewModel viewmodel = (this.DataContext as ActivityGanttFilterViewModel);
            Dictionary<string, List<Tuple<int, string, bool, string>>> filterDetails = viewmodel._projectsService.FilterParameters;
            List<string> filterColumns = null;
            if (viewmodel._projectsService.ColumnsFilter != null)
            {
                // Reads the first value list of the first stored filter entry; the entry's key is
                // not compared with any field name.
                filterColumns = viewmodel._projectsService.ColumnsFilter.FirstOrDefault().Value.FirstOrDefault().Value.ToList();
            }
            foreach (KeyValuePair<string, List<Tuple<int, string, bool, string>>> value in filterDetails)
            {
                foreach (Tuple<int, string, bool, string> detail in value.Value)
                {
                    GanttChartRow ganttChartRow = new GanttChartRow() { TaskID = detail.Item1, ColumnText = detail.Item2, IsChecked = detail.Item3, ColumnName = detail.Item4 };
                    if (filterColumns != null)
                    {
                        // A row is ticked only if its display text is one of the stored filter
                        // values.
                        if (filterColumns.Contains(detail.Item2))
                        {
                            ganttChartRow.IsChecked = true;
                        }
                        else
                        {
                            ganttChartRow.IsChecked = false;
                        }
                    }
                    viewmodel.GanttChartFilterList.Add(ganttChartRow);
                }
            }
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        #endregion Private Methods

        #region Event handlers
        /// <summary>
        /// Resetting the flag means a later untick of select-all clears every row rather than
        /// leaving them as they are.
        /// </summary>
        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            _toggelFlag = false;
            ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;
            foreach (var item in this.activityGanttFilterListBox.ItemsSource)
            {
                var ganttFilter = (GanttChartRow)item;
                ganttFilter.IsChecked = true;
                // Ticking each row also raises ganttChartColumnCheckBox_Checked, so the Contains
                // check here and there keeps every name in the list only once.
                if(!viewmodel.SelectedColumns.Contains(ganttFilter.ColumnText))
                {
                    viewmodel.SelectedColumns.Add(ganttFilter.ColumnText);
                }
            }
        }

        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The flag is false when the user unticked select-all directly; in that case every row
            // is unticked and the selection emptied.
            if (!_toggelFlag)
            {
                ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;
                viewmodel.SelectedColumns.Clear();
                foreach (var item in this.activityGanttFilterListBox.ItemsSource)
                {
                    var ganttFilter = (GanttChartRow)item;
                    ganttFilter.IsChecked = false;
                }
                // Nothing is selected after the clear, so there is nothing to apply or clear.
                okBtn.IsEnabled = false;
                clearBtn.IsEnabled = false;
            }
            else
            {
                // Here the untick came from ganttChartColumnCheckBox_Unchecked. The other rows
                // keep their state and the buttons stay usable.
                okBtn.IsEnabled = true;
                clearBtn.IsEnabled = true;
            }
        }

        private void ganttChartColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;
           
            // Adds only a name not already selected; ticking rows from the select-all handler raises this
            // too, after that handler has added the same name.
            if (!viewmodel.SelectedColumns.Contains(checkBox.Content.ToString()))
            {
                viewmodel.SelectedColumns.Add(checkBox.Content.ToString());
            }
            // Ticking the last unticked row turns select-all back on, which raises
            // SelectAllColumnCheckBox_Checked and resets the flag.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
            okBtn.IsEnabled = true;
            clearBtn.IsEnabled = true;
        }

        /// <summary>
        /// Stops at the first unticked row. Example: rows ticked, unticked, ticked returns false
        /// after the second row.
        /// </summary>
        public bool CheckAllColumnsSelected()
        {
            bool isChecked = true;
            foreach (var item in this.activityGanttFilterListBox.ItemsSource)
            {
                var ganttFilter = (GanttChartRow)item;
                if (!ganttFilter.IsChecked)
                {
                    isChecked = false;
                    return isChecked;
                }
            }
            return isChecked;
        }

        private void ganttChartColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Set before select-all is unticked below, so its Unchecked handler keeps the other
            // rows as they are.
            _toggelFlag = true;
            var checkBox = (CheckBox)sender;
            ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;
            if (viewmodel.SelectedColumns.Contains(checkBox.Content.ToString()))
            {
                viewmodel.SelectedColumns.Remove(checkBox.Content.ToString());
                // Unticking select-all here raises SelectAllColumnCheckBox_Unchecked with the flag
                // already true.
                SelectAllColumnCheckBox.IsChecked = false;
            }
        }

        private void txtNameToSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            ActivityGanttFilterViewModel viewmodel = this.DataContext as ActivityGanttFilterViewModel;
            string searchText = txtNameToSearch.Text;
            if (string.IsNullOrEmpty(searchText))
            {
                // Clearing the search reloads the full list and its selection from the service
                // through the view model.
                viewmodel.GetFilterSetting();
            }
            else
            {
                var searchTextToUpper = searchText.ToUpper();
                // Matches a row when its text contains the search text in any case. Example: "ab"
                // keeps "Abc" and "xAB" and drops "Def".
                var filterList = viewmodel._projectsService.ActivityFilterRows.Where(t => (t.ColumnText.ToUpper().StartsWith(searchTextToUpper) || t.ColumnText.ToUpper().Contains(searchTextToUpper))).ToList();

                ObservableCollection<GanttChartRow> filterRows = new ObservableCollection<GanttChartRow>();
                filterRows.AddRange(filterList);
                // A new collection is assigned, not the old one refilled, so that the view model's
                // setter raises the change notification for the new list.
                viewmodel.GanttChartFilterList = filterRows;
                viewmodel.SelectedColumns.Clear();
                // The selection is rebuilt from the ticked rows now shown, so rows hidden by the
                // search drop out of it.
                viewmodel.SelectedColumns.AddRange(filterRows.Where(t => t.IsChecked == true).Select(t => t.ColumnText).ToList());

            }

            // Only OK follows the selection count here; the Clear button keeps its state.
            if (viewmodel.SelectedColumns.Count == 0)
            {
                okBtn.IsEnabled = false;
            }
            else
            {
                okBtn.IsEnabled = true;
            }
        }
        #endregion Event handlers
    }
}
