/*
 * Works out which parts of a Gantt control are currently on screen. GetVisibleColumnKeys walks the
 * control's visual tree to find the table grid, its rows panel and header cells, reads the
 * horizontal scroll offset, then fills VisibleColumns with the header texts of columns that fall
 * inside the visible grid width and sets the two visibility flags. The helper methods rely on
 * fixed child positions in the control template, so they must run after the control is loaded and
 * laid out.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Schedules.Primitives;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Controls.Schedules;
namespace RenneBex.Infrastructure
{
    public class PrintManager
    {
        /// <summary>
        /// Gets or sets the visible columns.
        /// </summary>
        /// <value>
        /// The visible columns.
        /// </value>
        public List<string> VisibleColumns { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is grid visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is grid visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsGridVisible { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is timeline visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is timeline visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsTimelineVisible { get; set; }


        /// <summary>
        /// Starts with no columns and both parts visible; GetVisibleColumnKeys adds to
        /// VisibleColumns without clearing it, so calling it twice on one instance accumulates
        /// entries.
        /// </summary>
        public PrintManager()
        {
            VisibleColumns = new List<string>();
            IsGridVisible = true;
            IsTimelineVisible = true;
        }

        /// <summary>
        /// Fills VisibleColumns and the visibility flags from the gantt's current layout; the gantt
        /// must already be rendered so that ActualWidth values and template children exist.
        /// </summary>
        public void GetVisibleColumnKeys(XamGantt gantt)
        {
            double scrollWidth = 0;
            double rowSelectorWidth = 0;
            ProjectTableGrid grid = getGrid(gantt);
            ProjectTableGridRowsPanel rowsPanel = getRowsPanel(grid);
            CellsPanel headerCellsPanel = getHeaderCellsPanel(rowsPanel);
            // The row selector header cell's width is later taken off the usable grid width, since
            // it occupies space but is not a data column.
            foreach (object child in headerCellsPanel.Children)
            {
                if(child is RowSelectorHeaderCellControl)
                {
                    rowSelectorWidth = ((RowSelectorHeaderCellControl)child).ActualWidth;
                    break;
                }
            }
            // The horizontal scroll offset is treated as the pixels of columns hidden off the left
            // edge.
            scrollWidth = GetScrollValue(gantt);
            double toatlWidth = grid.ActualWidth;
            double skipSpace = 0;
            double colmnWidth;
            {
                skipSpace = scrollWidth;
                toatlWidth = grid.ActualWidth - rowSelectorWidth;
                // Columns are consumed left to right. While skipSpace is positive the column is
                // scrolled away; the column where it turns negative is partly visible and only its
                // visible part is charged to toatlWidth. Example: offset 150 with columns 100 and
                // 120 wide: the first leaves skipSpace 50, the second makes it -70, so the second
                // is listed and the width drops by 70.
                foreach (Column item in grid.Columns)
                {
                    colmnWidth = item.ActualWidth;
                    // Zero-width columns are skipped entirely and never listed.
                    if (colmnWidth > 0)
                    {
                        if (skipSpace > 0)
                        {
                            skipSpace = skipSpace - colmnWidth;
                            if (skipSpace < 0)
                            {
                                if ((System.Math.Abs(skipSpace) > 2))//2- because the calculation is giving the 2 px of difference
                                    this.VisibleColumns.Add(item.HeaderText);
                                toatlWidth += skipSpace;
                            }
                            continue;
                        }
                        else
                        {
                            // Each later column is listed while more than 2 pixels of width
                            // remain, so the last listed column may be only partly visible; the
                            // first column that finds 2 or fewer stops the loop. Example: 300
                            // left, columns 200 and 150: both are listed, leaving -50, and the
                            // next column stops it.
                            if (toatlWidth > 2)//2- because the calculation is giving the 2 px of difference
                            {
                                this.VisibleColumns.Add(item.HeaderText);
                                toatlWidth -= colmnWidth;
                            }
                            else
                                break;

                        }
                    }
                }
                // The grid counts as visible only if some column was listed, and the timeline only
                // if the chart width is non-zero.
                this.IsGridVisible = VisibleColumns.Count != 0;
                this.IsTimelineVisible = gantt.ChartWidth.Value != 0;
            }
        }

        /// <summary>
        /// Descends through first children only until it meets the rows panel, so that panel must
        /// lie on the first-child chain of the grid template.
        /// </summary>
        private ProjectTableGridRowsPanel getRowsPanel(ProjectTableGrid grid)
        {
            DependencyObject child = VisualTreeHelper.GetChild(grid, 0);
            while (child != null && child.GetType() != typeof(ProjectTableGridRowsPanel))
            {
                child = VisualTreeHelper.GetChild(child, 0);
            }
            if (child.GetType() == typeof(ProjectTableGridRowsPanel))
                return (ProjectTableGridRowsPanel)child;
            return null;
        }

        /// <summary>
        /// Returns the first CellsPanel child whose first cell is a header cell, which marks the
        /// header row; null if no child qualifies.
        /// </summary>
        private CellsPanel getHeaderCellsPanel(ProjectTableGridRowsPanel rowsPanel)
        {
            DependencyObject child;
            CellsPanel panel = null;
            for (int i = 0; i < rowsPanel.Children.Count; i++)
            {
                child = VisualTreeHelper.GetChild(rowsPanel, i);
                if (child is CellsPanel)
                {
                    panel = (CellsPanel)child;
                    if (panel.Children[0] is HeaderCellControl)
                        return panel;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the scrollbar at a fixed template path (children 0, 0, 1, then 3); if that element
        /// is not a horizontal ScrollBar the offset is taken as 0, so a changed template quietly
        /// turns off scroll handling.
        /// </summary>
        private double GetScrollValue(XamGantt gantt)
        {
            DependencyObject child = VisualTreeHelper.GetChild(gantt, 0);
            child = VisualTreeHelper.GetChild(child, 0);
            child = VisualTreeHelper.GetChild(child, 1);
            child = VisualTreeHelper.GetChild(child, 3);
            if (child.GetType() == typeof(System.Windows.Controls.Primitives.ScrollBar))
            {
                if (((System.Windows.Controls.Primitives.ScrollBar)child).Orientation == Orientation.Horizontal)
                    return ((System.Windows.Controls.Primitives.ScrollBar)child).Value;
            }
            return 0;
        }

        /// <summary>
        /// Follows the same first three template steps as GetScrollValue, then descends first
        /// children until it reaches the ProjectTableGrid.
        /// </summary>
        private ProjectTableGrid getGrid(XamGantt gantt)
        {
            DependencyObject child = VisualTreeHelper.GetChild(gantt, 0);
            child = VisualTreeHelper.GetChild(child, 0);
            child = VisualTreeHelper.GetChild(child, 1);
            while (child != null && child.GetType() != typeof(ProjectTableGrid))
            {
                child = VisualTreeHelper.GetChild(child, 0);
            }
            if (child.GetType() == typeof(ProjectTableGrid))
                return (ProjectTableGrid)child;
            return null;
        }
    }
}
