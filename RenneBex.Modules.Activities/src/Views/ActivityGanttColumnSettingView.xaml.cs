/*
 * Code-behind for a WPF view that lets the user choose which Gantt chart columns are selected and
 * reorder them by drag and drop. Per-column checkbox handlers add and remove entries in the view
 * model's SelectedColumns, keyed by column value, and keep a "select all" checkbox in step with
 * the enabled columns. Dragging starts in the mouse-move handler once the pointer passes the
 * system drag threshold. Extra drag handlers are attached only around the blocking DoDragDrop
 * call. A drop moves the column inside GanttChartColumnList and then rebuilds
 * ActivityOrderIndexList from the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;

namespace RenneBex.Modules.Activities.Views 
{
    /// <summary>
    /// Interaction logic for ActivityGanttColumnSettingView.xaml
    /// </summary>
    public partial class ActivityGanttColumnSettingView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Set when a single column is unchecked, so the SelectAllColumnCheckBox.IsChecked = false
        /// that follows does not run the clear-everything loop in
        /// SelectAllColumnCheckBox_Unchecked; it is reset only when select-all is checked again.
        /// </summary>
        public bool _toggelFlag = false;
        /// <summary>
        /// Pointer position at left button down, taken relative to the same reference (null) as in
        /// the mouse-move handler so the two can be compared.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Set once the drag leaves the list box content, which makes QueryContinueDrag cancel it;
        /// cleared before every new drag.
        /// </summary>
        private bool _dragIsOutOfScope = false;

        public ActivityGanttColumnSettingView(ActivityGanttColumnSettingViewModel viewModel)
            : base(viewModel)
        {
            InitializeComponent();
            // Select-all starts checked when every enabled column is already checked; with no
            // enabled columns the check also returns true.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        private void ganttChartColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var source = (CheckBox)sender;
            var viewmodel = DataContext as ActivityGanttColumnSettingViewModel;

            // The checkbox Tag is the key and its Content the value, the same key/value shape the
            // select-all handler adds.
            viewmodel.SelectedColumns.Add(source.Tag.ToString(), source.Content.ToString());
            // Checking the last unchecked column turns select-all on, and its Checked handler
            // skips keys that are already present.
            if (CheckAllColumnsSelected())
            {
                SelectAllColumnCheckBox.IsChecked = true;
            }

        }

        private void ganttChartColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            _toggelFlag = true;
            var source = (CheckBox)sender;
            var viewmodel = DataContext as ActivityGanttColumnSettingViewModel;
            if (viewmodel.SelectedColumns.Keys.Contains(source.Tag.ToString()))
            {
                viewmodel.SelectedColumns.Remove(source.Tag.ToString());
                SelectAllColumnCheckBox.IsChecked = false;
            }
        }

        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Skips clearing when the uncheck came from a single column rather than from the user
            // clicking select-all.
            if (!_toggelFlag)
            {
                var viewmodel = DataContext as ActivityGanttColumnSettingViewModel;
                foreach (var item in activityGanttColumnLlistBox.ItemsSource)
                {
                    var col = (GanttChartColumn)item;
                    // Disabled columns keep their checked state and their SelectedColumns entry.
                    if (col.IsEnabled)
                    {
                        col.IsChecked = false;
                        viewmodel.SelectedColumns.Remove(col.ColumnValue);
                    }
                }
            }
        }

        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Re-arms the unchecked handler so a later user uncheck of select-all clears the
            // columns again.
            _toggelFlag = false;
            var viewmodel = DataContext as ActivityGanttColumnSettingViewModel;
            foreach (var item in activityGanttColumnLlistBox.ItemsSource)
            {
                var col = (GanttChartColumn)item;
                if (col.IsEnabled)
                {
                    col.IsChecked = true;
                    // Columns that are already checked already have a key, so this guard avoids
                    // adding it twice.
                    if (!viewmodel.SelectedColumns.Keys.Contains(col.ColumnValue))
                    {
                        viewmodel.SelectedColumns.Add(col.ColumnValue, col.ColumnText);
                    }
                }
            }

        }

        /// <summary>
        /// Returns true only when every enabled column is checked; disabled ones are ignored and
        /// the loop stops at the first unchecked one. An empty or all-disabled list gives true.
        /// </summary>
        public bool CheckAllColumnsSelected()
        {
            var result = true;
            foreach (var item in activityGanttColumnLlistBox.ItemsSource)
            {
                var col = (GanttChartColumn)item;
                if (col.IsEnabled)
                {
                    if (!col.IsChecked)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        #region Drag and Drop functionalty of listview content
        private void ListBoxDragEnter(object sender, DragEventArgs e)
        {
            // Refuses drops whose data lacks the list's own format name, or where the sender is
            // also the event source.
            if (!e.Data.GetDataPresent("ActivityColunmListBox") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void ListBoxwDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ActivityColunmListBox"))
            {
                var droppedData = e.Data.GetData("ActivityColunmListBox") as GanttChartColumn;
                // Walks up from the element under the pointer to its ListBoxItem; null means the
                // drop landed outside any item.
                var target = ((ListBoxItem)(FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource)));
                var viewmodel = DataContext as ActivityGanttColumnSettingViewModel;
                if (target != null)
                {
                    var targetData = activityGanttColumnLlistBox.ItemContainerGenerator.ItemFromContainer(target);
                    // Remove then insert at the target's old index: with [A,B,C,D], dropping A on
                    // C gives index 2 and [B,C,A,D], while dropping D on B gives index 1 and
                    // [A,D,B,C].
                    var index = activityGanttColumnLlistBox.Items.IndexOf(targetData);
                    if (index >= 0)
                    {
                        viewmodel.GanttChartColumnList.Remove(droppedData);
                        viewmodel.GanttChartColumnList.Insert(index, droppedData);
                        SaveActivityOrderIndex(viewmodel);
                    }
                }
                else
                {
                    // Drops off any item use the Y position relative to this whole view: below 100
                    // moves the column to the front, above 500 to the end, and anything in between
                    // changes nothing.
                    var position = e.GetPosition(this);

                    if (position.Y < 100)
                    {
                        viewmodel.GanttChartColumnList.Remove(droppedData);
                        viewmodel.GanttChartColumnList.Insert(0, droppedData);
                        SaveActivityOrderIndex(viewmodel);
                    }
                    else if (position.Y > 500)
                    {
                        viewmodel.GanttChartColumnList.Remove(droppedData);
                        viewmodel.GanttChartColumnList.Add(droppedData);
                        SaveActivityOrderIndex(viewmodel);

                    }
                }
            }
        }

        /// <summary>
        /// Replaces ActivityOrderIndexList with a new list of each column's ColumnValue in the
        /// current display order; called after every reorder.
        /// </summary>
        private static void SaveActivityOrderIndex(ActivityGanttColumnSettingViewModel _viewmodel )
        {
            _viewmodel.ActivityOrderIndexList = new List<string>();
            foreach (var column in _viewmodel.GanttChartColumnList)
            {
                _viewmodel.ActivityOrderIndexList.Add(column.ColumnValue);
            }
        }

        private void ListBoxPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(null);
                // A drag starts only after the pointer moves beyond the system minimum distance on
                // either axis, so a plain click on an item or checkbox stays a click.
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    BeginDrag(e);
                }
            }
        }

        private void ListBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }

        private void ListBoxQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Cancels the drag once ListBoxDragLeave has seen the pointer leave the list content.
            if (_dragIsOutOfScope)
            {
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }

        private void ListBoxDragOver(object sender, DragEventArgs args)
        {
            // Scroll if near top or bottom
            var listbox = sender as ListBox;
            // First ScrollViewer found depth-first inside the list box template, used for
            // auto-scrolling.
            var scrollViewerTarget = FindVisualChild<ScrollViewer>(listbox);
            const double ScrollBoundary = 10.0;
            const double SmallIncrementScroll = 3.0;
            var position = args.GetPosition(listbox);
            // Each DragOver within 10 units of an edge scrolls 3 units that way; with a list 300
            // high, Y = 295 is above 290 and scrolls down.
            if (position.Y < ScrollBoundary)
            {
                scrollViewerTarget.ScrollToVerticalOffset(scrollViewerTarget.VerticalOffset - SmallIncrementScroll);
            }
            else if (position.Y > listbox.ActualHeight - ScrollBoundary)
            {
                scrollViewerTarget.ScrollToVerticalOffset(scrollViewerTarget.VerticalOffset + SmallIncrementScroll);
            }

            // Highlight operations
            var index = IndexFromPoint(args);
            // The item under the pointer is shown by selecting it; -1 means no item, so the
            // selection stays as it was.
            if (index > -1)
            {
                activityGanttColumnLlistBox.SelectedIndex = index;
            }

            // Marking the preview event handled stops it routing any further.
            args.Handled = true;
        }

        private static bool IsMouseOverTarget(Visual target, Point point)
        {
            // Descendant bounds are in the target's own coordinates, so the point must be taken
            // relative to the target, as IndexFromPoint does.
            var targetBounds = VisualTreeHelper.GetDescendantBounds(target);
            return targetBounds.Contains(point);
        }

        private int IndexFromPoint(DragEventArgs e)
        {
            var index = -1;
            for (var i = 0; i < activityGanttColumnLlistBox.Items.Count; i++)
            {
                // Items without a generated container come back null and are skipped.
                var item = activityGanttColumnLlistBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && IsMouseOverTarget(item, e.GetPosition(item)))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void ListBoxDragLeave(object sender, DragEventArgs e)
        {
            // Only a leave raised by the list box itself counts, and only when the point is
            // outside its content bounds.
            if (e.OriginalSource == activityGanttColumnLlistBox)
            {
                var p = e.GetPosition(activityGanttColumnLlistBox);
                var r = VisualTreeHelper.GetContentBounds(activityGanttColumnLlistBox);
                if (!r.Contains(p))
                {
                    _dragIsOutOfScope = true;
                    e.Handled = true;
                }
            }
        }

        private void BeginDrag(MouseEventArgs e)
        {
            var lstBox = activityGanttColumnLlistBox;
            // A drag starts only when the pointer is over a list item.
            var target = ((ListBoxItem)(FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource)));
            if (target == null)
            {
                return;
            }

            // Get the data object
            var item = lstBox.ItemContainerGenerator.ItemFromContainer(target);

            // Add Handlers for Dragging
            activityGanttColumnLlistBox.PreviewDragOver += ListBoxDragOver;
            // These handlers exist only for this drag; DoDragDrop blocks until the drop or cancel,
            // and they are removed right after it.
            activityGanttColumnLlistBox.DragLeave += ListBoxDragLeave;
            activityGanttColumnLlistBox.DragEnter += ListBoxDragEnter;
            activityGanttColumnLlistBox.QueryContinueDrag += ListBoxQueryContinueDrag;

            // Initialize the drag & drop operation
            _dragIsOutOfScope = false;
            // The format name must match the one checked in ListBoxDragEnter and ListBoxwDrop.
            var dragData = new DataObject("ActivityColunmListBox", item);
            DragDrop.DoDragDrop(activityGanttColumnLlistBox, dragData, DragDropEffects.Move);

            // Cleanup
            lstBox.PreviewDragOver -= ListBoxDragOver;
            lstBox.DragLeave -= ListBoxDragLeave;
            lstBox.DragEnter -= ListBoxDragEnter;
            activityGanttColumnLlistBox.QueryContinueDrag -= ListBoxQueryContinueDrag;
        }
        #endregion

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T, or
        /// null if none is found.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the start element itself first, then each visual parent in turn, and returns null
        /// once the parent chain ends.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }
    }
}
