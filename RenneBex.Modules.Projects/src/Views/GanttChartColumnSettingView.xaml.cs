/*
 * Code-behind for a settings view where the user picks which Gantt chart columns to show and
 * reorders them by drag and drop. The checkbox handlers keep the view model's SelectedColumns map
 * in step with each enabled column's IsChecked flag. The map is keyed by column value and holds
 * the display text. A select-all checkbox tracks whether every enabled column is checked, and
 * ToggelFlag stops its uncheck handler from clearing every column when only one was unchecked. A
 * drag starts from a left-button press followed by a large enough move, and the drop handler moves
 * the dragged column within GanttChartColumnList and rebuilds projectOrderIndexList from the new
 * order.
 */
namespace RenneBex.Modules.Projects.Views {
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Setting;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Practices.Unity;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
	
    /// <summary>
    /// Represents the project column setting.
    /// </summary>
    public partial class GanttChartColumnSettingView : RenneBex.Infrastructure.ViewBase {
        /// <summary>
        /// Set when a single column is unchecked so that the forced uncheck of select-all does not
        /// clear the other columns. It is cleared again whenever select-all is checked.
        /// </summary>
        public bool ToggelFlag = false;
        /// <summary>
        /// Where the last left-button press happened, taken with GetPosition(null) so it shares a
        /// reference with the move positions it is compared to.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Set when a drag leaves the list box's content bounds, which makes
        /// ListBoxQueryContinueDrag cancel the drag. It is reset at the start of each drag.
        /// </summary>
        private bool _dragIsOutOfScope = false;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GanttChartColumnSettingView"/> class.
        /// </summary>
        public GanttChartColumnSettingView(GanttChartColumnSettingViewModel viewModel)
            : base(viewModel) {
            InitializeComponent();
            // Select-all starts ticked when no enabled column is unchecked, which includes a list
            // with no enabled columns at all.
            if (this.CheckAllColumnsSelected()) {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }
        #endregion

        /// <summary>
        /// Selects the project column
        /// </summary>
        private void ganttChartColumnCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e) {
            CheckBox checkBox = (CheckBox)sender;
            GanttChartColumnSettingViewModel _viewmodel = this.DataContext as GanttChartColumnSettingViewModel;
            // The key comes from the checkbox Tag and the text from its Content, the same
            // ColumnValue/ColumnText pair that the select-all handler adds.
            _viewmodel.SelectedColumns.Add(checkBox.Tag.ToString(), checkBox.Content.ToString());

            // If this was the last unchecked enabled column, select-all is ticked as well.
            if (this.CheckAllColumnsSelected()) {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Remove project column
        /// </summary>
        private void ganttChartColumnCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            ToggelFlag = true; // flag set to true so that select all checked event is disabled if any column is enable to uncheck
            CheckBox checkBox = (CheckBox)sender;
            // Any single uncheck clears select-all. Because ToggelFlag was set first,
            // SelectAllColumnCheckBox_Unchecked skips its loop, and only this one column is
            // removed here.
            this.SelectAllColumnCheckBox.IsChecked = false;
            GanttChartColumnSettingViewModel _viewmodel = this.DataContext as GanttChartColumnSettingViewModel;
            // The key may already be absent, for example after a clear-all, so removal is guarded.
            if (_viewmodel.SelectedColumns.Keys.Contains(checkBox.Tag.ToString())) {
                _viewmodel.SelectedColumns.Remove(checkBox.Tag.ToString());
            }
        }

        /// <summary>
        /// Executes on select all checkbox unchecked
        /// </summary>
        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e) {
            // The loop runs only when the user unchecks select-all itself. Disabled columns keep
            // their checked state and their entry in the map. Example: with columns A (enabled), B
            // (disabled, checked) and C (enabled), only A and C are unchecked and removed.
            if (!ToggelFlag) {
                GanttChartColumnSettingViewModel _viewmodel = this.DataContext as GanttChartColumnSettingViewModel;
                foreach (object obj in this.ganttChartColumnLlistBox.ItemsSource) {
                    GanttChartColumn ganttColumn = (GanttChartColumn)obj;
                    if (ganttColumn.IsEnabled) {
                        ganttColumn.IsChecked = false;
                        _viewmodel.SelectedColumns.Remove(ganttColumn.ColumnValue);
                    }
                }
            }
        }

        /// <summary>
        /// Executes on select all checkbox checked
        /// </summary>
        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e) {
            // Clearing the flag lets the next uncheck of select-all clear the columns again.
            ToggelFlag = false;
            GanttChartColumnSettingViewModel _viewmodel = this.DataContext as GanttChartColumnSettingViewModel;
            foreach (object obj in this.ganttChartColumnLlistBox.ItemsSource) {
                GanttChartColumn ganttColumn = (GanttChartColumn)obj;
                if (ganttColumn.IsEnabled) {
                    ganttColumn.IsChecked = true;
                    // Columns that were already selected are skipped, so no key is added twice.
                    if (!_viewmodel.SelectedColumns.Keys.Contains(ganttColumn.ColumnValue)) {
                        _viewmodel.SelectedColumns.Add(ganttColumn.ColumnValue, ganttColumn.ColumnText);
                    }
                }
            }
        }

        /// <summary>
        /// Check all columns are selected or not
        /// </summary>
        public bool CheckAllColumnsSelected() {
            // Only enabled columns count, so an empty list or a list of only disabled columns
            // gives true.
            foreach (object obj in this.ganttChartColumnLlistBox.ItemsSource) {
                GanttChartColumn ganttChartColumn = (GanttChartColumn)obj;
                if (ganttChartColumn.IsEnabled && !ganttChartColumn.IsChecked) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Executes ListBoxDragEnter   
        /// </summary>
        private void ListBoxDragEnter(object sender, DragEventArgs e) {
            // Refuses the drop when the data lacks this view's custom format, or when the event
            // was raised by the list box itself rather than a child.
            if (!e.Data.GetDataPresent("ProjectColunmListBox") || sender == e.Source) {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Executes on drop to reorder the columns
        /// </summary>
        private void ListBoxwDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent("ProjectColunmListBox")) {
                GanttChartColumn ganttChartcolumn = e.Data.GetData("ProjectColunmListBox") as GanttChartColumn;
                // Walks up the visual tree from the element under the pointer to find the row the
                // column was dropped on. The result is null when the drop was not over a row.
                ListBoxItem TargetItemContainer = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                GanttChartColumnSettingViewModel _viewmodel = this.DataContext as GanttChartColumnSettingViewModel;

                if (TargetItemContainer != null) {
                    object newTargetItem = ganttChartColumnLlistBox.ItemContainerGenerator.ItemFromContainer(TargetItemContainer);
                    // The target index is taken before the dragged column is removed. Example:
                    // dropping B onto D in [A,B,C,D,E] gives index 3, removal gives [A,C,D,E], and
                    // inserting at 3 gives [A,C,D,B,E].
                    int newTargetindex = ganttChartColumnLlistBox.Items.IndexOf(newTargetItem);
                    if (newTargetindex >= 0) {
                        _viewmodel.GanttChartColumnList.Remove(ganttChartcolumn);
                        _viewmodel.GanttChartColumnList.Insert(newTargetindex, ganttChartcolumn);
                        SavepPojectOrderIndex(_viewmodel);   // for saving  project order save 
                        return;
                    }
                }
                else {
                    // Outside any row, the drop point is measured against the whole view. Y below
                    // 100 moves the column to the front, Y above 500 moves it to the end, and
                    // between the two nothing changes.
                    Point position = e.GetPosition(this);
                    if (position.Y < 100) {
                        _viewmodel.GanttChartColumnList.Remove(ganttChartcolumn);
                        _viewmodel.GanttChartColumnList.Insert(0, ganttChartcolumn);
                        SavepPojectOrderIndex(_viewmodel);   // for saving  project order save 
                        return;
                    }
                    if (position.Y > 500) {
                        _viewmodel.GanttChartColumnList.Remove(ganttChartcolumn);
                        _viewmodel.GanttChartColumnList.Add(ganttChartcolumn);
                        SavepPojectOrderIndex(_viewmodel);   // for saving  project order save 
                    }
                }               
            }
        }

        /// <summary>
        /// Executes  SavepPojectOrderIndex  column order    
        /// </summary>
        private static void SavepPojectOrderIndex(GanttChartColumnSettingViewModel _viewmodel) {
            // A fresh list of ColumnValue keys is built in the current GanttChartColumnList order
            // each time, replacing the old list.
            _viewmodel.projectOrderIndexList = new List<string>();
            foreach (GanttChartColumn gg in _viewmodel.GanttChartColumnList) {
                _viewmodel.projectOrderIndexList.Add(gg.ColumnValue);
            }
        }

        /// <summary>
        /// Begin Dragging on PreviewMouseMove    
        /// </summary>
        private void ListBoxPreviewMouseMove(object sender, MouseEventArgs e) {
            if (e.LeftButton == MouseButtonState.Pressed) {
                Point position = e.GetPosition(null);
                // A drag starts only once the pointer has moved past the system minimum drag
                // distance on either axis while the left button is held.
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance) {
                    this.BeginDrag(e);
                }
            }
        }

        /// <summary>
        /// Executes ListBoxMouseLeftButtonDown to remember the drag start point
        /// </summary>
        private void ListBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this._startPoint = e.GetPosition(null);
        }

        /// <summary>
        ///  Executes when ListBox to QueryContinueDrag  
        /// </summary>
        private void ListBoxQueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
            if (this._dragIsOutOfScope == true) {
                // Cancelling here ends DoDragDrop in BeginDrag without a drop once the pointer has
                // left the list.
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Executes when ListBoxDragOver to scroll and select the item under the mouse
        /// </summary>
        private void ListBoxDragOver(object sender, DragEventArgs args) {
            ListBox parent = sender as ListBox;
            // Takes the first ScrollViewer found depth-first inside the list box, which is used to
            // auto-scroll.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(parent);
            double tolerance = 10;
            double verticalPos = args.GetPosition(parent).Y;
            double offset = 3;
            // Within 10 units of the top or bottom edge, the list scrolls 3 units toward that
            // edge. Example: with a height of 300, a pointer at Y=295 is above 290, so it scrolls
            // down.
            if (verticalPos < tolerance) {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - offset);
            }
            else if (verticalPos > parent.ActualHeight - tolerance) {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offset);
            }
            // Selects the row under the pointer to show where the column will land.
            int index = IndexFromPoint(args);
            if (index > -1) {
                this.ganttChartColumnLlistBox.SelectedIndex = index;
            }
            args.Handled = true;
        }

        /// <summary>
        /// Simple utility to preform hit test
        /// </summary>
        private static bool IsMouseOverTarget(Visual target, Point point)
        {
            // GetDescendantBounds is in the target's own coordinates, so the point must be given
            // relative to the target.
            return VisualTreeHelper.GetDescendantBounds(target).Contains(point);
        }

        /// <summary>
        /// IndexFromPoint 
        /// </summary>
        private int IndexFromPoint(DragEventArgs e) {
            int index = -1;
            // A linear scan over the item containers. Rows without a generated container are
            // skipped, and -1 means no row is under the pointer.
            for (int i = 0; i < this.ganttChartColumnLlistBox.Items.Count; ++i) {
                ListBoxItem item = this.ganttChartColumnLlistBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && IsMouseOverTarget(item, e.GetPosition(item))) {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Executes when the drag leaves the list box
        /// </summary>
        private void ListBoxDragLeave(object sender, DragEventArgs e) {
            // Only reacts when the list box itself raised the event and the point lies outside its
            // content bounds.
            if (e.OriginalSource == this.ganttChartColumnLlistBox) {
                Point p = e.GetPosition(this.ganttChartColumnLlistBox);
                if (!VisualTreeHelper.GetContentBounds(this.ganttChartColumnLlistBox).Contains(p)) {
                    this._dragIsOutOfScope = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Executes on mouse move over the listbox to start dragging
        /// </summary>
        private void BeginDrag(MouseEventArgs e) {
            ListBox parent = this.ganttChartColumnLlistBox as ListBox;
            ListBoxItem TargetItemContainer = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
            // A press that was not over a row starts no drag.
            if (TargetItemContainer == null) {
                return;
            }
            object item = parent.ItemContainerGenerator.ItemFromContainer(TargetItemContainer);
            // Handlers are attached only for this drag. DoDragDrop returns only when the drag
            // ends, so they are detached right after it.
            ganttChartColumnLlistBox.PreviewDragOver += new DragEventHandler(this.ListBoxDragOver);
            ganttChartColumnLlistBox.DragLeave += new DragEventHandler(this.ListBoxDragLeave);
            ganttChartColumnLlistBox.DragEnter += new DragEventHandler(this.ListBoxDragEnter);
            this._dragIsOutOfScope = false;
            // The dragged column travels under the custom format that ListBoxDragEnter and
            // ListBoxwDrop check for.
            DataObject dataObj = new DataObject("ProjectColunmListBox", item);
            System.Windows.DragDrop.DoDragDrop(ganttChartColumnLlistBox, dataObj, DragDropEffects.Move);
            parent.PreviewDragOver -= new DragEventHandler(this.ListBoxDragOver);
            parent.DragLeave -= new DragEventHandler(this.ListBoxDragLeave);
            parent.DragEnter -= new DragEventHandler(this.ListBoxDragEnter);
        }

        /// <summary>
        /// For lisBoxScroll  Executes 
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject {
            // A depth-first search that returns the first descendant of type T, or null if there
            // is none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T) {
                    return (T)child;
                }

                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null) {
                    return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        ///     Recursively search parent elements for anchestors of a given type.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject {
            // The start element is tested first, so it is returned when it is already a T. The
            // walk stops with null at the root.
            do {
                if (current is T) {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }
    }
}
