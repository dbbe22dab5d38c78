using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;



/*Title       : Select Predecessor and Successsor View
 * Description : To provide drag n drop functionality
 * This class helps for the manupilation of predecessor and successsor column selectors
*/
namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for PredecessorSuccessorColumnView.xaml
    /// </summary>
    public partial class PredecessorSuccessorColumnView : RenneBex.Infrastructure.ViewBase
    {

        #region Class Members
        /// <summary>
        /// Set when an individual column is unchecked, so that unchecking the select-all check box does not uncheck every column
        /// </summary>
        public bool _toggelFlag;

        /// <summary>
        /// Gets or sets start point of the drag.
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// Gets or sets a value indicating whether dragging has left the boundaries of the list box
        /// </summary>
        private bool _dragIsOutOfScope;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PredecessorSuccessorColumnView class.
        /// </summary>
        /// <param name="viewModel">PredecessorSuccessorColumnViewModel view model.</param>
        public PredecessorSuccessorColumnView(PredecessorSuccessorColumnViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
            // Setting IsChecked here raises SelectAllColumnCheckBox_Checked, which adds any
            // enabled column missing from SelectedColumns.
            if (CheckAllColumnsSelected())
            {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }
        #endregion
        /// <summary>
        /// Event in XAML raised when an individual column check box is checked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Contains state information and event data associated with a routed event.</param>        
        private void ganttChartColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            PredecessorSuccessorColumnViewModel dataContext = DataContext as PredecessorSuccessorColumnViewModel;
            // Rebuilt from scratch, so SelectedColumns always mirrors exactly the checked items in
            // list order.
            dataContext.SelectedColumns.Clear();

            foreach (var item in predecessorSuccessorColumnListBox.ItemsSource)
            {
                var selectorColumn = item as GanttChartColumn;
                if (selectorColumn.IsChecked)
                {
                    dataContext.SelectedColumns.Add(selectorColumn.ColumnValue.ToString(), selectorColumn.ColumnText.ToString());
                }
            }

            // Ticking select-all here raises SelectAllColumnCheckBox_Checked, which also resets
            // the toggle flag.
            if (CheckAllColumnsSelected())
            {
                this.SelectAllColumnCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Handles unchecking of an individual column check box.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Contains state information and event data associated with a routed event.</param>
        private void ganttChartColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The flag must be set before SelectAllColumnCheckBox is unchecked below, because that
            // raises SelectAllColumnCheckBox_Unchecked, and without the flag every enabled column
            // would be unchecked too. Only SelectAllColumnCheckBox_Checked clears it again.
            this._toggelFlag = true;
            var checkBox = (System.Windows.Controls.CheckBox)sender;
            PredecessorSuccessorColumnViewModel viewModel = DataContext as PredecessorSuccessorColumnViewModel;
            if (viewModel.SelectedColumns.Keys.Contains(checkBox.Tag.ToString()))
            {
                viewModel.SelectedColumns.Remove(checkBox.Tag.ToString());
                this.SelectAllColumnCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Event that will uncheck all enabled columns
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Contains state information and event data associated with a routed event.</param>
        private void SelectAllColumnCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // If this was raised by unchecking a single column, only that column is dropped.
            // Otherwise every enabled column is cleared, and disabled columns keep their state.
            if (!this._toggelFlag)
            {
                PredecessorSuccessorColumnViewModel dataContext = DataContext as PredecessorSuccessorColumnViewModel;
                foreach (var item in predecessorSuccessorColumnListBox.ItemsSource)
                {
                    var attributeColumns = item as GanttChartColumn;
                    if (attributeColumns.IsEnabled)
                    {
                        attributeColumns.IsChecked = false;
                        dataContext.SelectedColumns.Remove(attributeColumns.ColumnValue);
                    }
                }
            }
        }

        /// <summary>
        /// Event that will check all enabled columns
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Contains state information and event data associated with a routed event.</param>
        private void SelectAllColumnCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Reset so that the user unticking select-all later clears every enabled column rather
            // than being taken for a single-column uncheck.
            this._toggelFlag = false;
            PredecessorSuccessorColumnViewModel dataContext = DataContext as PredecessorSuccessorColumnViewModel;

            foreach (var item in predecessorSuccessorColumnListBox.ItemsSource)
            {
                var attributeColumns = item as GanttChartColumn;
                if (attributeColumns.IsEnabled)
                {
                    attributeColumns.IsChecked = true;
                    // Keys already present are skipped, so a column is never added twice.
                    if (attributeColumns.IsChecked && !dataContext.SelectedColumns.Keys.Contains(attributeColumns.ColumnValue))
                    {
                        dataContext.SelectedColumns.Add(attributeColumns.ColumnValue, attributeColumns.ColumnText);
                    }
                }
            }
        }

        /// <summary>
        /// Method to check whether all the attribute columns are selected or not
        /// </summary>
        /// <returns>true or false</returns>
        public bool CheckAllColumnsSelected()
        {
            bool returncode = true;
            foreach (var item in predecessorSuccessorColumnListBox.ItemsSource)
            {
                var attributeColumns = item as GanttChartColumn;
                // Disabled columns are ignored. An empty list, or one with only disabled columns,
                // counts as all selected.
                if (attributeColumns.IsEnabled)
                {
                    if (attributeColumns.IsChecked == false)
                    {
                        returncode = false;
                        break;
                    }
                }
            }
            return returncode;
        }
        /// <summary>
        /// Triggered when the user extend drag-and-drop operation over ListBox in PredecessorSuccessorColumnView
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">DragEventArgs.</param>
        private void ListBoxDragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("predecessorSuccessorColumnListBox") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drops an item on the PredecessorSuccessorColumnView ListBox.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">DragEventArgs.</param>
        private void ListBoxwDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("predecessorSuccessorColumnListBox"))
            {
                GanttChartColumn sourceItem = e.Data.GetData("predecessorSuccessorColumnListBox") as GanttChartColumn;
                ListBoxItem target = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                PredecessorSuccessorColumnViewModel _viewmodel = this.DataContext as PredecessorSuccessorColumnViewModel;
                if (target != null)
                {
                    var targetItem = predecessorSuccessorColumnListBox.ItemContainerGenerator.ItemFromContainer(target);
                    var index = predecessorSuccessorColumnListBox.Items.IndexOf(targetItem);
                    if (index >= 0)
                    {
                        // The index is taken before the removal. With A,B,C,D, dropping A on C
                        // (index 2) gives B,C,A,D, so an item moved down lands after its target
                        // and one moved up lands before it.
                        _viewmodel.PredecessorSuccessorColumnList.Remove(sourceItem);
                        _viewmodel.PredecessorSuccessorColumnList.Insert(index, sourceItem);

                        // The stored order is refreshed after every successful move.
                        PredecessorSuccessorColumnView.SavePredecessorSuccessorOrderIndex(_viewmodel);
                    }
                }
                else
                {
                    Point posDrop = e.GetPosition(this);
                    // The drop is outside any item, so the position is measured against the whole
                    // view. Above 100 the item goes first, and below 400 it goes last.
                    if (posDrop.Y < 100)
                    {
                        _viewmodel.PredecessorSuccessorColumnList.Remove(sourceItem);
                        _viewmodel.PredecessorSuccessorColumnList.Insert(0, sourceItem);
                        PredecessorSuccessorColumnView.SavePredecessorSuccessorOrderIndex(_viewmodel);
                        return;
                    }
                    else if (posDrop.Y > 400)
                    {
                        _viewmodel.PredecessorSuccessorColumnList.Remove(sourceItem);
                        _viewmodel.PredecessorSuccessorColumnList.Add(sourceItem);
                        PredecessorSuccessorColumnView.SavePredecessorSuccessorOrderIndex(_viewmodel);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the Predecessor Successor Order Index.
        /// </summary>
        /// <param name="_viewmodel">The viewmodel.</param>
        private static void SavePredecessorSuccessorOrderIndex(PredecessorSuccessorColumnViewModel _viewmodel)
        {
            // A new list is assigned rather than the old one refilled, so anyone holding the
            // previous list keeps the previous order. The list holds ColumnValue in display order.
            _viewmodel.PredecessorSuccessorOrderIndexList = new List<string>();
            foreach (GanttChartColumn column in _viewmodel.PredecessorSuccessorColumnList)
            {
                _viewmodel.PredecessorSuccessorOrderIndexList.Add(column.ColumnValue);
            }
        }

        /// <summary>
        /// Triggered when drag-and-drop operation started from PredecessorSuccessorColumnView ListBox.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseEventArgs.</param>
        private void ListBoxPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(null);
                // The drag starts only after the pointer moves past the system minimum drag
                // distance, so a plain click still toggles the check box.
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                     Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    BeginDrag(e);
                }
            }
        }

        /// <summary>
        /// called when left button clicked whether drag and drop called or not.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseEventArgs.</param>
        private void ListBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded relative to the window, the same reference ListBoxPreviewMouseMove uses, so
            // the two points can be compared.
            this._startPoint = e.GetPosition(null);
        }

        /// <summary>
        /// Cancels the drag and drop once it has left the list box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">QueryContinueDragEventArgs.</param>
        private void ListBoxQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Once the pointer has left the list box, the drag is cancelled, so nothing can be
            // dropped elsewhere.
            if (this._dragIsOutOfScope)
            {
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Triggered when the user extend drag-and-drop operation over ListBox in PredecessorSuccessorColumnView
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">DragEventArgs.</param>
        private void ListBoxDragOver(object sender, DragEventArgs args)
        {
            ListBox lBox = sender as ListBox;
            System.Windows.Controls.ScrollViewer scrollViewer = FindVisualChild<System.Windows.Controls.ScrollViewer>(lBox);
            double tolerance = 10;
            double verticalPos = args.GetPosition(lBox).Y;
            double offset = 3;

            // Auto-scrolls while the pointer is within 10 units of the top or bottom edge, moving
            // the offset by 3 on each DragOver event.
            if (verticalPos < tolerance)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - offset);
            }
            else if (verticalPos > lBox.ActualHeight - tolerance)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offset);
            }

            //Code to fetch position when we are doing the drag and drop
            int currentIndex = this.IndexFromPoint(args);
            if (currentIndex > -1)
            {
                // Selects the item under the pointer so the user sees where the drop will land. At
                // -1 the pointer is not over any item, and the selection is left as it is.
                this.predecessorSuccessorColumnListBox.SelectedIndex = currentIndex;
            }
            args.Handled = true;
        }

        /// <summary>
        /// Event analysing if mouse pointer is above some area.
        /// </summary>
        /// <param name="target">Visual area or the object which is on top of which area</param>
        /// <param name="point">Current position of the mouse</param>
        /// <returns></returns>
        private static bool IsMouseOverTarget(Visual target, Point point)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            return bounds.Contains(point);
        }

        /// <summary>
        /// Gets the index of the selected item based on the point.this method helps for the drag and drop functionality
        /// </summary>
        /// <param name="e">Drag event</param>
        /// <returns>Int value representing the index of the item in the list</returns>
        private int IndexFromPoint(DragEventArgs e)
        {
            int index = -1;

            for (int i = 0; i < this.predecessorSuccessorColumnListBox.Items.Count; ++i)
            {
                // Items that are virtualized and not realized have no container and are skipped,
                // so only visible rows can match.
                ListBoxItem item = this.predecessorSuccessorColumnListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;

                // The point is taken relative to the item itself, which is the coordinate space
                // GetDescendantBounds uses.
                if (item != null && IsMouseOverTarget(item, e.GetPosition(item)))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
        /// <summary>
        /// Triggered when the user extend drag-and-drop operation out ofine ListBox in PredecessorSuccessorColumnView
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">DragEventArgs.</param>
        private void ListBoxDragLeave(object sender, DragEventArgs e)
        {
            // DragLeave bubbles up when the pointer moves between child elements. Only a leave
            // raised by the list box itself and outside its content bounds counts as leaving.
            if (e.OriginalSource == this.predecessorSuccessorColumnListBox)
            {
                Point position = e.GetPosition(this.predecessorSuccessorColumnListBox);
                if (!VisualTreeHelper.GetContentBounds(this.predecessorSuccessorColumnListBox).Contains(position))
                {
                    this._dragIsOutOfScope = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Method to Drag and Drop the column items in the PredecessorSuccessorColumnView ListBox.
        /// </summary>
        /// <param name="e">MouseEventArgs.</param>
        private void BeginDrag(MouseEventArgs e)
        {
            ListBox listBox = this.predecessorSuccessorColumnListBox;
            ListBoxItem listBoxItem = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
            // The press was not on an item (for example on the scroll bar), so there is nothing to
            // drag.
            if (listBoxItem == null)
            {
                return;
            }

            // Reset for each drag, or a leave from the previous drag would cancel this one at
            // once.
            this._dragIsOutOfScope = false;
            var item = listBox.ItemContainerGenerator.ItemFromContainer(listBoxItem);
            // These are hooked per drag rather than in XAML, so auto-scroll, leave detection and
            // cancelling only run while this view's own drag is active.
            this.predecessorSuccessorColumnListBox.PreviewDragOver += this.ListBoxDragOver;
            this.predecessorSuccessorColumnListBox.DragLeave += this.ListBoxDragLeave;
            this.predecessorSuccessorColumnListBox.DragEnter += this.ListBoxDragEnter;
            this.predecessorSuccessorColumnListBox.QueryContinueDrag += this.ListBoxQueryContinueDrag;
            // This format name has to match the one checked in ListBoxwDrop and ListBoxDragEnter,
            // or drops are ignored.
            DataObject data = new DataObject("predecessorSuccessorColumnListBox", item);

            // DoDragDrop blocks until the drag ends, so the handlers attached above are live only
            // for this one drag and are detached afterwards.
            DragDrop.DoDragDrop(this.predecessorSuccessorColumnListBox, data, DragDropEffects.Move);

            listBox.PreviewDragOver -= this.ListBoxDragOver;
            listBox.DragLeave -= this.ListBoxDragLeave;
            listBox.DragEnter -= this.ListBoxDragEnter;
            this.predecessorSuccessorColumnListBox.QueryContinueDrag -= this.ListBoxQueryContinueDrag;
        }

        /// <summary>
        /// Finds the visual child.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">Dependency object</param>
        /// <returns>Dependency object</returns>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first: the first match found wins, and null is returned when there is none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the nearest visual ancestor of the given type, starting with the object itself
        /// </summary>
        /// <typeparam name="T">generic type</typeparam>
        /// <param name="current">dependency object</param>
        /// <returns>Dependency object</returns>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                // The starting object itself is checked first, so a ListBoxItem passed in is
                // returned unchanged.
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
