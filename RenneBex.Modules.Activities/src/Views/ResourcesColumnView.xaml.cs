/*
 * Lets the user choose which Gantt chart resource columns are selected, and reorder those columns
 * by dragging them within a list box. The per-column checkbox handlers copy each column's
 * IsChecked state into the view model's SelectedColumns, keyed by ColumnValue and holding
 * ColumnText. A select-all checkbox checks or clears every enabled column. The shared _toggelFlag
 * stops a single-column uncheck, which also unchecks select-all, from clearing every column. A
 * drag starts in PreviewMouseMove once the pointer has moved far enough, its handlers are attached
 * only while DoDragDrop runs, and a drop moves the item in ResourcesColumnList and rebuilds
 * ResourcesOrderIndexList.
 */
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ResourcesColumnView.xaml
    /// </summary>
    public partial class ResourcesColumnView : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Set by a single-column uncheck so that the select-all Unchecked handler, raised when
        /// that uncheck clears the select-all box, leaves the other columns alone; checking
        /// select-all resets it.
        /// </summary>
        public bool _toggelFlag = false;

        /// <summary>
        /// Pointer position at the last left-button press, relative to the root, compared against
        /// later moves to decide when a drag begins.
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// Set when the pointer leaves the list box content during a drag, so QueryContinueDrag
        /// cancels it; cleared at the start of each drag.
        /// </summary>
        private bool _dragIsOutOfScope;

        public ResourcesColumnView(ResourcesColumnViewModel viewModel)
              : base(viewModel)
        {
            InitializeComponent();

            // CheckAllColumnsSelected reads resourcesColumnListBox, so it can only run after
            // InitializeComponent has created the list box.
            if (CheckAllColumnsSelected())
            {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Rebuilds SelectedColumns from scratch by clearing it and adding every checked item, so
        /// its contents follow list order and no key is added twice.
        /// </summary>
        private void ganttChartColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var cb = (CheckBox)sender;
            var viewModel = DataContext as ResourcesColumnViewModel;

            viewModel.SelectedColumns.Clear();

            foreach (var item in resourcesColumnListBox.ItemsSource)
            {
                var ganttChartColumn = (GanttChartColumn)item;

                if (ganttChartColumn.IsChecked)
                {
                    viewModel.SelectedColumns.Add(ganttChartColumn.ColumnValue.ToString(), ganttChartColumn.ColumnText.ToString());
                }
            }

            // Checking the last unchecked enabled column turns select-all on, which raises
            // SelectAllColumnCheckBox_Checked; that resets _toggelFlag and finds every key already
            // present.
            if (CheckAllColumnsSelected())
            {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Removes only this column, using the checkbox Tag as the key, so the Tag has to match the
        /// ColumnValue string used when the column was added.
        /// </summary>
        private void ganttChartColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Must be set before the select-all box is cleared below, because clearing it runs
            // SelectAllColumnCheckBox_Unchecked synchronously.
            _toggelFlag = true;

            var cb = (CheckBox)sender;
            var viewModel = DataContext as ResourcesColumnViewModel;

            // The select-all box is cleared only when a column that was actually selected gets
            // removed.
            if (viewModel.SelectedColumns.Keys.Contains(cb.Tag.ToString()))
            {
                viewModel.SelectedColumns.Remove(cb.Tag.ToString());
                this.SelectAllColumnCheckBox.IsChecked = false;
            }
        }

        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Skips the bulk clear when the uncheck came from a single column rather than from the
            // user.
            if (!_toggelFlag)
            {
                var viewModel = DataContext as ResourcesColumnViewModel;

                foreach (var item in resourcesColumnListBox.ItemsSource)
                {
                    var ganttChartColumn = (GanttChartColumn)item;

                    // Disabled columns keep both their check state and their SelectedColumns
                    // entry.
                    if (ganttChartColumn.IsEnabled)
                    {
                        ganttChartColumn.IsChecked = false;

                        viewModel.SelectedColumns.Remove(ganttChartColumn.ColumnValue);
                    }
                }
            }
        }

        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checking select-all directly starts a fresh state, so a later direct uncheck clears
            // all columns again.
            _toggelFlag = false;
            var viewModel = DataContext as ResourcesColumnViewModel;

            foreach (var item in resourcesColumnListBox.ItemsSource)
            {
                var ganttChartColumn = (GanttChartColumn)item;

                if (ganttChartColumn.IsEnabled)
                {
                    ganttChartColumn.IsChecked = true;

                    // Guards Add so that columns already selected don't cause a duplicate key.
                    if (!viewModel.SelectedColumns.Keys.Contains(ganttChartColumn.ColumnValue))
                    {
                        viewModel.SelectedColumns.Add(ganttChartColumn.ColumnValue, ganttChartColumn.ColumnText);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when no enabled column is unchecked. Disabled columns are ignored, and an
        /// empty list gives true.
        /// </summary>
        public bool CheckAllColumnsSelected()
        {
            var result = true;
            foreach (var item in resourcesColumnListBox.ItemsSource)
            {
                var ganttChartColumn = (GanttChartColumn)item;

                if (ganttChartColumn.IsEnabled && (ganttChartColumn.IsChecked == false))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }


        private void ListBoxDragEnter(object sender, DragEventArgs e)
        {
            // Shows no drop effect for data not packaged by BeginDrag, or when the event's sender
            // is also its source.
            if (!e.Data.GetDataPresent("resourcesColumnListBox") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves the dragged column to the index of the item under the pointer. For example,
        /// dragging A onto C in A,B,C,D gives targetIndex 2; removing A leaves B,C,D, and inserting
        /// at 2 gives B,C,A,D.
        /// </summary>
        private void ListBoxwDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("resourcesColumnListBox"))
            {
                var source = e.Data.GetData("resourcesColumnListBox") as GanttChartColumn;
                // OriginalSource is usually an element inside the item template, so the code walks
                // up to its ListBoxItem container.
                var target = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                var viewModel = DataContext as ResourcesColumnViewModel;

                if (target != null)
                {
                    // find the place, where we want to insert given source node
                    // given the target, which resides under the cursor
                    var insertIndex = this.resourcesColumnListBox.ItemContainerGenerator.ItemFromContainer(target);
                    // insertIndex holds the data item behind the container, and its position in
                    // Items becomes the insertion index.
                    var targetIndex = this.resourcesColumnListBox.Items.IndexOf(insertIndex);

                    if (targetIndex >= 0)
                    {
                        // remove source from its current position
                        viewModel.ResourcesColumnList.Remove(source);
                        viewModel.ResourcesColumnList.Insert(targetIndex, source);

                        SaveResourcesOrderIndex(viewModel);
                    }
                }
                else
                {
                    // The pointer is over no item. Its Y position relative to the whole view picks
                    // the top (below 100) or the end (above 400). Anything from 100 to 400 leaves
                    // the order unchanged.
                    var mousePos = e.GetPosition(this);

                    // insert the item on top, if we drop it in the upper part of the listbox,
                    // add it as last element, if we drop it in the lower part
                    if (mousePos.Y < 100)
                    {
                        viewModel.ResourcesColumnList.Remove(source);
                        viewModel.ResourcesColumnList.Insert(0, source);

                        SaveResourcesOrderIndex(viewModel);
                    }
                    else if (mousePos.Y > 400)
                    {
                        viewModel.ResourcesColumnList.Remove(source);
                        viewModel.ResourcesColumnList.Add(source);

                        SaveResourcesOrderIndex(viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces ResourcesOrderIndexList with a new list of ColumnValue strings in the current
        /// column order. It runs after every successful move.
        /// </summary>
        static void SaveResourcesOrderIndex(ResourcesColumnViewModel _viewmodel)
        {
            _viewmodel.ResourcesOrderIndexList = new List<string>();

            foreach (var item in _viewmodel.ResourcesColumnList)
            {
                _viewmodel.ResourcesOrderIndexList.Add(item.ColumnValue);
            }
        }

        /// <summary>
        /// Both positions are taken relative to the root, so the difference is the distance moved
        /// since the press. The drag starts once either axis exceeds the system minimum drag
        /// distance.
        /// </summary>
        private void ListBoxPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var diff = e.GetPosition(null) - this._startPoint;

                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    this.BeginDrag(e);
                }
            }
        }

        private void ListBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._startPoint = e.GetPosition(null);
        }

        private void ListBoxQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Cancels the drag once DragLeave has seen the pointer leave the list box content.
            if (this._dragIsOutOfScope == true)
            {
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Scrolls automatically while dragging. Within 10 px of the top or bottom edge, each
        /// DragOver event moves 3 px; with a height of 300, a position of 295 exceeds 290 and
        /// scrolls down. The item under the pointer is then selected to show where the drop will
        /// land.
        /// </summary>
        private void ListBoxDragOver(object sender, DragEventArgs args)
        {
            var lb = sender as ListBox;
            // Takes the first ScrollViewer found depth-first inside the list box's visual tree.
            var sv = FindVisualChild<ScrollViewer>(lb);

            // scroll listbox, depending whether we are within the top or bottom 10 px		
            var buf = 10.0;
            var pos = args.GetPosition(lb).Y;
            var offset = 3.0;

            if (pos < buf)
            {
                sv.ScrollToVerticalOffset(sv.VerticalOffset - offset);
            }
            else if (pos > (lb.ActualHeight - buf))
            {
                sv.ScrollToVerticalOffset(sv.VerticalOffset + offset);
            }
            
            var insertIndex = this.IndexFromPoint(args);
            if (insertIndex > -1)
            {
                resourcesColumnListBox.SelectedIndex = insertIndex;
            }

            args.Handled = true;
        }

        private static bool IsMouseOverTarget(Visual target, Point point)
        {
            // Descendant bounds are in the target's own coordinates, so the point passed in has to
            // be relative to the target.
            var bounds = VisualTreeHelper.GetDescendantBounds(target);
            return bounds.Contains(point);
        }

        /// <summary>
        /// Scans the generated containers in order and returns the first one under the pointer, or
        /// -1. Items without a generated container return null and are skipped.
        /// </summary>
        private int IndexFromPoint(DragEventArgs e)
        {
            int result = -1;

            for (int i = 0; i < resourcesColumnListBox.Items.Count; i++)
            {
                var child = this.resourcesColumnListBox.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;

                if (child != null && IsMouseOverTarget(child, e.GetPosition(child)))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        private void ListBoxDragLeave(object sender, DragEventArgs e)
        {
            // Reacts only when the leave event comes from the list box itself, not one of its
            // children, and the pointer is outside its content bounds.
            if (e.OriginalSource == resourcesColumnListBox)
            {
                Point p = e.GetPosition(resourcesColumnListBox);
                Rect r = VisualTreeHelper.GetContentBounds(resourcesColumnListBox);

                if (!r.Contains(p))
                {
                    this._dragIsOutOfScope = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// DoDragDrop blocks until the drag ends. The handlers attached before it are therefore
        /// active only for this drag, and detaching them afterwards stops them piling up on
        /// repeated drags.
        /// </summary>
        private void BeginDrag(MouseEventArgs e)
        {
            var listbox = this.resourcesColumnListBox;
            var node = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);

            if (node == null)
            {
                return;
            }

            // get the item behind the list box item container,
            // this is the object we are going to drag and drop
            var item = listbox.ItemContainerGenerator.ItemFromContainer(node);

            // hook up events to make dragging work in the UI
            this.resourcesColumnListBox.PreviewDragOver += new DragEventHandler(this.ListBoxDragOver);
            this.resourcesColumnListBox.DragLeave += new DragEventHandler(this.ListBoxDragLeave);
            this.resourcesColumnListBox.DragEnter += new DragEventHandler(this.ListBoxDragEnter);
            this.resourcesColumnListBox.QueryContinueDrag += new QueryContinueDragEventHandler(this.ListBoxQueryContinueDrag);

            this._dragIsOutOfScope = false;

            // The custom format name is what DragEnter and the drop handler check for, and it
            // carries the data item rather than its container.
            var dragged = new DataObject("resourcesColumnListBox", item);
            DragDrop.DoDragDrop(this.resourcesColumnListBox, dragged, DragDropEffects.Move);

            // some housekeeping when drag and drop ended 		
            listbox.PreviewDragOver -= this.ListBoxDragOver;
            listbox.DragLeave -= this.ListBoxDragLeave;
            listbox.DragEnter -= this.ListBoxDragEnter;
            resourcesColumnListBox.QueryContinueDrag -= this.ListBoxQueryContinueDrag;
        }

        /// <summary>
        /// Searches depth-first and returns the first descendant of type T, checking each child
        /// before that child's own subtree. Returns null when none exists.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if ((child != null) && (child is T))
                {
                    return (T)(object)child;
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
        /// Walks up the visual parents, starting with the element itself, and returns null after
        /// passing the root without finding T.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)(object)current;
                }

                current = VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }
    }
}
