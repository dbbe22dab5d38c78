/*
 * Drives the column-value filter dialog for one Gantt chart field: a list of checkable rows, a
 * select-all box, a search box, and OK and Clear buttons. The rows come from
 * GanttFilterViewModel.GanttFilterList. The handlers keep three things in step: each row's
 * IsChecked, the view model's SelectedColumns list of checked texts, and the select-all box.
 * Setting the select-all box in code fires its own Checked or Unchecked handler, so the row
 * handlers set _toggelFlag first to tell that handler whether to change every row or only the
 * buttons. The OK and Clear buttons are switched on and off here in code as the selection changes,
 * not by the commands.
 */
namespace RenneBex.Modules.Projects.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Prism;
    using Prism.Events;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Setting;
    using System.Linq;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Interaction logic for GanttFilterView.xaml
    /// </summary>
    public partial class GanttFilterView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Set true when a single row is unchecked and false when select-all is checked.
        /// SelectAllColumnCheckBox_Unchecked reads it to tell apart two cases: an uncheck caused by
        /// one row, which must leave the other rows alone, and the user clearing select-all, which
        /// unchecks every row.
        /// </summary>
        public bool _toggelFlag = false;

        public GanttFilterView(GanttFilterViewModel viewModel, IEventAggregator eventAggregator)
            : base(viewModel, eventAggregator)
        {
            this.InitializeComponent();
            this.Loaded += GanttFilterView_Loaded;
            // Runs after InitializeComponent, when the list box already shows the rows the view
            // model loaded in its own constructor. The select-all box therefore opens checked when
            // every row is checked, for example when no filter is stored for the field.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
            // OK and Clear start disabled when the view model lists no rows.
            SetOkClearVisibilty();
          
        }

        void GanttFilterView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is given on Loaded rather than in the constructor, because the text box cannot
            // take keyboard focus before it is in the visual tree.
            txtNameToSearch.Focus();
        }
     

        private void SetOkClearVisibilty()
        {
            var viewModel = this.DataContext as GanttFilterViewModel;
            if (viewModel.GanttFilterList.Count == 0)
            {
                okBtn.IsEnabled = false;
                clearBtn.IsEnabled = false;
            }
            else 
            {
                okBtn.IsEnabled = true;
                clearBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Fills the filter collection.
        /// </summary>
        private void FillFilterCollection()
        {
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
            Dictionary<string, List<Tuple<int, string, bool, string>>> taskFilter = viewModel._projectsService.FilterParameters;
            List<string> temp = null;
            if (viewModel._projectsService.ColumnsFilter != null)
            {
                temp = viewModel._projectsService.ColumnsFilter.FirstOrDefault().Value.FirstOrDefault().Value.ToList<string>();
            }
            foreach (KeyValuePair<string, List<Tuple<int, string, bool, string>>> item in taskFilter)
            {
                foreach (Tuple<int, string, bool, string> tupleItem in item.Value)
                {
                    GanttChartRow row = new GanttChartRow()
                    {
                        TaskID = tupleItem.Item1,
                        ColumnText = tupleItem.Item2,
                        IsChecked = tupleItem.Item3,
                        ColumnName = tupleItem.Item4,
                    };
                    if (temp != null)
                    {
                        if (temp.Contains(tupleItem.Item2))
                        {
                            row.IsChecked = true;
                        }
                        else
                        {
                            row.IsChecked = false;
                        }
                    }
                    viewModel.GanttFilterList.Add(row);
                }
            }
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Clears the flag so that a later uncheck of select-all by the user is treated as
            // unselecting everything. Every row is then checked and its text added once, so
            // SelectedColumns ends up holding each listed text without duplicates.
            _toggelFlag = false;
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
            foreach (var item in projectGanttFilterListBox.ItemsSource)
            {
                GanttChartRow row = (GanttChartRow)item;
                row.IsChecked = true;
                if (!viewModel.SelectedColumns.Contains(row.ColumnText))
                {
                    viewModel.SelectedColumns.Add(row.ColumnText);
                }
            }
        }

        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // A true flag means ganttChartColumnCheckBox_Unchecked cleared the box after removing
            // one row, so the other rows keep their state and the buttons stay enabled. Otherwise
            // the user cleared it: every row is unchecked, SelectedColumns is emptied and both
            // buttons are disabled, since nothing is left to apply.
            if (!_toggelFlag)
            {
                GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
                viewModel.SelectedColumns.Clear();
                foreach (var item in projectGanttFilterListBox.ItemsSource)
                {
                    GanttChartRow row = (GanttChartRow)item;
                    row.IsChecked = false;
                }
                okBtn.IsEnabled = false;
                clearBtn.IsEnabled = false;
            }
            else
            {
                okBtn.IsEnabled = true;
                clearBtn.IsEnabled = true;
            }
        }

        private void ganttChartColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;

                // Adds only a text not already selected. If the select-all Checked handler then
                // runs, it skips texts already present too.
                if (!viewModel.SelectedColumns.Contains(checkBox.Content.ToString()))
                {
                    viewModel.SelectedColumns.Add(checkBox.Content.ToString());
                }
            // Checking the last unchecked row sets select-all, which fires
            // SelectAllColumnCheckBox_Checked. By then every row is already checked, so that
            // handler mainly clears _toggelFlag.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
            // One checked row is enough to apply or clear, so both buttons are enabled.
            okBtn.IsEnabled = true;
            clearBtn.IsEnabled = true;
        }

        public bool CheckAllColumnsSelected()
        {
            // Starts true and returns false at the first unchecked row, so an empty list counts as
            // all selected. With row A checked and row B unchecked, the loop stops at B.
            bool selected = true;
            foreach (var item in projectGanttFilterListBox.ItemsSource)
            {
                GanttChartRow row = (GanttChartRow)item;
                if (!row.IsChecked)
                {
                    selected = false;
                    return selected;
                }
            }
            return selected;
        }

        private void ganttChartColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Set before the select-all box is cleared below, because clearing it fires
            // SelectAllColumnCheckBox_Unchecked. Without the flag, that handler would uncheck
            // every row and empty SelectedColumns.
            _toggelFlag = true;
            CheckBox checkBox = (CheckBox)sender;
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
            // Select-all is cleared only when the text was in SelectedColumns; a text not tracked
            // there leaves the box as it is.
            if (viewModel.SelectedColumns.Contains(checkBox.Content.ToString()))
            {
                viewModel.SelectedColumns.Remove(checkBox.Content.ToString());
                SelectAllColumnCheckBox.IsChecked = false;

            }

        }

        private void clearBtn_Click(object sender, RoutedEventArgs e)
        {
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
            // Publishes a clear request for the field through the view model, then closes
            // whichever window hosts the button; the rows in the list are not changed here.
            viewModel.ClearFilter(viewModel.FieldName);
            Window.GetWindow(sender as Button).Close();
            
        }

        private void txtNameToSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            GanttFilterViewModel viewModel = this.DataContext as GanttFilterViewModel;
            var searchString = txtNameToSearch.Text;
            // An empty search reloads the full row list and selection from the service through
            // GetFilterSetting.
            if (string.IsNullOrEmpty(searchString))
            {
                viewModel.GetFilterSetting();
            }
            else
            {
                var searchStringUpper = ((String)searchString).ToUpper();
                var searchStringLower = ((String)searchString).ToLower();
                // Matches anywhere in the text and ignores case by upper-casing both sides: 'ab'
                // matches 'Lab' and 'ABC' but not 'Ba'. The results replace GanttFilterList, so
                // the list box shows only matches. SelectedColumns is rebuilt from the checked
                // matches alone, so checked rows hidden by the search are no longer selected.
                List<GanttChartRow> searchResults = viewModel._projectsService.ProjectFilterRows.Where(t =>
                  t.ColumnText.ToUpper().StartsWith(searchStringUpper) || t.ColumnText.ToUpper().Contains(searchStringUpper)).ToList<GanttChartRow>();
                ObservableCollection<GanttChartRow> newCollection = new ObservableCollection<GanttChartRow>();
                newCollection.AddRange(searchResults);
                viewModel.GanttFilterList = newCollection;
                viewModel.SelectedColumns.Clear();
                viewModel.SelectedColumns.AddRange(newCollection.Where(t => t.IsChecked == true).Select(t => t.ColumnText).ToList());
            }
           
            // OK follows the selection after either branch; Clear is left as it was.
            if (viewModel.SelectedColumns.Count == 0)
            {
                okBtn.IsEnabled = false;
            }
            else
            {
                okBtn.IsEnabled = true;
            }
        }

    }
}
