/*
 * Lets the ribbon's chart buttons be dragged out, carrying pivot data. A left-button press stores
 * the pointer position in StartPoint, and the move handler compares against it, so a press must
 * come first. Once the pointer moves far enough with the button held, the selected outlook bar
 * group's OLAP panel and the button's chart type are wrapped as "PivotData" and a move drag
 * begins.
 */
using C1.WPF.Olap;
using Infragistics.Windows.Ribbon;
using RenneBex.Infrastructure;
using System;
using System.Windows;
using System.Windows.Input;

namespace RenneBex.Modules.Dashboard.Menus {
    /// <summary>
    /// Interaction logic for HomeTab.xaml
    /// </summary>
    public partial class HomeTab : RenneBex.Infrastructure.RibbonTabItem {
        public HomeTab() {
            InitializeComponent();
        }

        /// <summary>
        /// Measured against the window root, matching the move handler's coordinates.
        /// </summary>
        private void chartBtn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.StartPoint = e.GetPosition(null);
        }

        public Point StartPoint { get; set; }

        private void chartBtn_PreviewMouseMove(object sender, MouseEventArgs e) {
            Point currentPoint = e.GetPosition(null);
            Vector diff = this.StartPoint - currentPoint;
            // A drag starts only if either axis exceeds the system's minimum drag distance.
            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)) {
                ButtonTool btn = sender as ButtonTool;

                Infragistics.Windows.OutlookBar.XamOutlookBar outlookbar = Application.Current.MainWindow.FindName("outlookbar") as Infragistics.Windows.OutlookBar.XamOutlookBar;
                // The currently selected group's data context supplies the OLAP panel.
                var selecttab = (outlookbar.SelectedGroup as FrameworkElement).DataContext as DashboardGroupViewModel;

                C1OlapPanel olapPanel = selecttab.OlapPanel;

                OlapModel olap = new OlapModel() { olapPanel = olapPanel, chartType = btn.CommandParameter.ToString() };
                DataObject d = new DataObject("PivotData", olap);
                // Blocks until the drop completes or is cancelled.
                DragDrop.DoDragDrop(btn, d, DragDropEffects.Move);
            }
        }
    }
}
