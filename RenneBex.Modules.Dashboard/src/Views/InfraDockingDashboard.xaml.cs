/*
 * Hosts OLAP charts as dockable panes and lets the user build, print, save and reload them. The
 * constructor subscribes to three events: clear, report load/save, and print. Charts come from two
 * places: a drop of "PivotData", or the pane entries of a loaded layout. Each pane gets a name of
 * the form "ChartType_id", and loading splits that name to rebuild the chart before the dock
 * manager restores the positions. Saving wraps the pivot view definition and the dock manager's
 * own layout XML in one DashboardLayout file.
 */
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using RenneBex.Infrastructure;
using Infragistics.Windows.DockManager;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Dashboard.Resources;
using RenneBex.Modules.Dashboard.Menus;
using C1.WPF.Olap;
using Infragistics.Windows.OutlookBar;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace RenneBex.Modules.Dashboard.Views
{
    /// <summary>
    /// Interaction logic for InfraDockingDashboard.xaml
    /// </summary>
    [RibbonTab(typeof(HomeTab))]
    public partial class InfraDockingDashboard : RenneBex.Infrastructure.ViewBase
    {
        #region Fields

        /// <summary>
        /// These hold the same aggregator and logger that are passed to the base constructor, and
        /// they are assigned only after InitializeComponent.
        /// </summary>
        public IEventAggregator _eventAggregator;
        public ILoggerFacade _logger;

        #endregion

        #region c'tor
        ///<summary> Constructor. </summary>
        /// <param name="viewModel">The dashboard view model</param>
        /// <param name="eventAggregator">The event aggregator</param>
        /// <param name="logger">The logger</param>
        public InfraDockingDashboard(DashboardViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel, eventAggregator, logger)
        {
            InitializeComponent();

            _eventAggregator = eventAggregator;
            _logger = logger;
            // The string payloads of ClearDashboard and PrintDashboard are not used by their
            // handlers.
            _eventAggregator.GetEvent<ClearDashboard>().Subscribe(clearDashboard);
            _eventAggregator.GetEvent<ConfigReport>().Subscribe(openOrSaveReport);
            _eventAggregator.GetEvent<PrintDashboard>().Subscribe(printDashboard);
        }
        #endregion

        private void printDashboard(string obj)
        {
            // Printing needs at least one chart pane in the tile view; otherwise only a message is
            // shown.
            if (dashboardTileView.Panes.Count > 0)
            {
                // The result of the as-cast is passed to printDashboardLayout, which minimizes it
                // during printing.
                var outlookbar = Application.Current.MainWindow.FindName("outlookbar") as XamOutlookBar;
                var printDialog = new System.Windows.Controls.PrintDialog();
                // The default queue is only preselected; the user can pick another printer in the
                // dialog.
                printDialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();

                var result = printDialog.ShowDialog();
                // Printing happens only when the dialog returns true; Cancel or closing the dialog
                // skips it.
                if ((bool)result.GetValueOrDefault() && result != null)
                {
                    printDashboardLayout(outlookbar, printDialog);
                }
            }
            else
            {
                MsgBox.Show(ResourceStrings.HomeTab_RibbonGroupRespond_ButtonTool_Print,
                    ResourceStrings.MessageBox_NoData_Print_MessageText);
            }

        }

        /// <summary>
        /// Prints dashboardGrid at its on-screen size with no scaling, with the outlook bar
        /// minimized for the duration.
        /// </summary>
        private void printDashboardLayout(XamOutlookBar outlookbar, System.Windows.Controls.PrintDialog printDialog)
        {
            // Hide the Outlook Bar for Printing
            outlookbar.IsMinimized = true;

            // "Portfolio Dashboard" is the job description given to the print queue.
            printDialog.PrintVisual(dashboardGrid, "Portfolio Dashboard");
            outlookbar.IsMinimized = false;

        }

        /// <summary>
        /// Scaled print path: the whole view is shrunk or enlarged to fit the printer's imageable
        /// area and then laid out again at its original size.
        /// </summary>
        private void PrintDashboardGrid(XamOutlookBar outlookbar, System.Windows.Controls.PrintDialog printDialog)
        {
            // Hide the Outlook Bar for Printing
            outlookbar.IsMinimized = true;

            // The transform and size are captured so the view can be restored after printing.
            Transform tempTransform = this.LayoutTransform;
            Size tempSize = new Size(this.ActualWidth, this.ActualHeight);

            PrintCapabilities printCapabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);

            Size printArea = new Size(printCapabilities.PageImageableArea.ExtentWidth, printCapabilities.PageImageableArea.ExtentHeight);

            // Taking the smaller ratio keeps the aspect ratio and fits both dimensions; for
            // example, a 1600x1000 view on an 800x1100 printable area gives min(0.5, 1.1) = 0.5.
            double scale = Math.Min(printArea.Width / this.ActualWidth,
                                    printArea.Height / this.ActualHeight);

            LayoutTransform = new ScaleTransform(scale, scale);

            // Measure and Arrange force a new layout with the scale transform applied, before
            // PrintVisual captures the grid.
            Measure(printArea);
            Arrange(new System.Windows.Rect(new Point(0, 0), printArea));

            printDialog.PrintVisual(dashboardGrid, "Portfolio Dashboard");

            // Set back to UI for display
            LayoutTransform = tempTransform;

            // The view is laid out again at its saved size so the screen returns to normal.
            Measure(tempSize);
            Arrange(new System.Windows.Rect(new Point(0, 0), tempSize));

            // Restore the Outlook Bar
            outlookbar.IsMinimized = false;
        }

        /// <summary>
        /// Handles ConfigReport; only the actions "Load" and "Save" do anything.
        /// </summary>
        private void openOrSaveReport(OlapModel model)
        {
            if (model.action == "Load")
            {
                try
                {
                    // The file's existence only gates the load; the XML parsed comes from
                    // model.dockLayoutData.
                    if (File.Exists(model.filePath))
                    {
                        var layoutString = model.dockLayoutData;

                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external DTDs and entities in the layout text are not
                        // fetched.
                        doc.XmlResolver = null;
                        doc.LoadXml(layoutString);
                        // The first node must be the xamDockManager element; a leading XML
                        // declaration would be the first node and nothing would load, which is why
                        // Save strips it.
                        XmlNode _parent = doc.FirstChild;
                        if (_parent.NodeType == XmlNodeType.Element && _parent.Name == "xamDockManager")
                        {
                            // Existing charts are removed once the layout has parsed and checked,
                            // so loaded panes do not sit beside old ones.
                            clearCharts();
                            // Only the first contentPanes element is used, because of the break
                            // below.
                            foreach (XmlNode child in _parent.ChildNodes)
                            {
                                if (child.NodeType == XmlNodeType.Element && child.Name == "contentPanes")
                                {
                                    foreach (XmlNode grandChild in child.ChildNodes)
                                    {
                                        if (grandChild.NodeType == XmlNodeType.Element && grandChild.Name == "contentPane")
                                        {
                                            // The type is the text before the first underscore of
                                            // the pane name; for example, "Pie_ab12..." gives Pie,
                                            // and an unknown prefix gives Scatter. A pane without
                                            // a name attribute throws here, and the catch below
                                            // reports it.
                                            var chartNameAttribute = grandChild.Attributes["name"];
                                            var chartName = chartNameAttribute.Value;
                                            var chartNameSplit = chartName.Split('_');
                                            var chartType = chartNameSplit[0];
                                            var chart = GetChartType(chartType);

                                            // The saved name is kept so LoadLayout can match each
                                            // pane to its stored position; every chart binds to
                                            // the same olapPanel.
                                            createChart(chart, model.olapPanel, chartName);

                                        }
                                    }
                                    break;
                                }
                            }

                            // The panes must exist before LoadLayout runs, since the layout
                            // arranges panes by name.
                            using (var stream = new MemoryStream())
                            {
                                var writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
                                writer.Write(layoutString);
                                writer.Flush();
                                stream.Position = 0;
                                _dockManager.LoadLayout(stream);
                                stream.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether in parsing, an attribute lookup or LoadLayout, is
                    // reported as an invalid report file.
                    MsgBox.Show("Invalid report file", ex.Message);
                }

            }
            else if (model.action == "Save")
            {
                try
                {
                    var savefiledialog = new SaveFileDialog();
                    savefiledialog.Filter = "XML (*.xml)|*.xml";
                    savefiledialog.DefaultExt = "xml";
                    var pivotFile = string.Empty;
                    var dockReportFile = string.Empty;

                    if ((bool)savefiledialog.ShowDialog())
                    {
                        pivotFile = Path.GetFullPath(savefiledialog.FileName);
                        // dockReportFile is still empty here, so the C1OlapPage element holds just
                        // the view definition.
                        var pivotContent = $"<C1OlapPage>{Environment.NewLine}{model.viewDefinition}{dockReportFile}{Environment.NewLine}</C1OlapPage>";
                        using (var stream = new MemoryStream())
                        {
                            // The dock manager writes its layout into memory; the stream is
                            // rewound so it can be read back as text.
                            _dockManager.SaveLayout(stream);
                            stream.Position = 0;
                            var sr = new StreamReader(stream);
                            string layoutString = sr.ReadToEnd();

                            // The declaration is removed so the layout can nest inside
                            // DashboardLayout; only this exact form of the declaration is matched.
                            layoutString = layoutString.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", string.Empty).TrimStart();
                            // The file becomes DashboardLayout containing C1OlapPage followed by
                            // xamDockManager, and any existing file is overwritten.
                            File.WriteAllText(pivotFile,
                                $"<DashboardLayout>{Environment.NewLine}{pivotContent}" +
                              $"{Environment.NewLine}{layoutString}{Environment.NewLine}</DashboardLayout>");
                            stream.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MsgBox.Show("SaveLayout Error", ex.Message);
                }
            }
        }

        private void clearDashboard(string action)
        {
            clearCharts();
        }
        /// <summary>
        /// The tile view is kept but emptied, and every other top-level split pane is removed.
        /// </summary>
        private void clearCharts()
        {
            var panes = _dockManager.Panes;

            // The panes are copied first because removing items from the collection while
            // enumerating it would throw.
            var items = new List<SplitPane>();
            items.AddRange(panes);

            foreach (SplitPane item in items)
            {
                if (item == dashboardTileView)
                {
                    dashboardTileView.Panes.Clear();
                }
                else
                {
                    _dockManager.Panes.Remove(item);
                }
            }

            items.Clear();

        }

        private void _dockManager_DragEnter(object sender, DragEventArgs e)
        {
            // The effect is set to Copy when the data lacks "PivotData" or when the sender is the
            // source; otherwise the effect from the event is left unchanged.
            if (e.Data.GetDataPresent("PivotData") == false || sender == e.Source)
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void _dockManager_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("PivotData"))
            {
                OlapModel model = e.Data.GetData("PivotData") as OlapModel;
                // An empty name makes createChart generate a new unique pane name.
                var chartType = GetChartType(model.chartType);

                createChart(chartType, model.olapPanel, string.Empty);

            }
        }

        /// <summary>
        /// Matching compares against the enum names and is case-sensitive; any other string,
        /// including null, maps to Scatter.
        /// </summary>
        private ChartType GetChartType(string chartType)
        {
            if (chartType == ChartType.Bar.ToString())
                return ChartType.Bar;
            else if (chartType == ChartType.Column.ToString())
                return ChartType.Column;
            else if (chartType == ChartType.Area.ToString())
                return ChartType.Area;
            else if (chartType == ChartType.Pie.ToString())
                return ChartType.Pie;
            else if (chartType == ChartType.Line.ToString())
                return ChartType.Line;
            else
                return ChartType.Scatter;
        }

        /// <summary>
        /// Wraps a new chart, bound to the given panel, in a content pane and adds it to the tile
        /// view.
        /// </summary>
        private void createChart(ChartType chartType, C1OlapPanel olapPanel, string contentPaneName)
        {
            C1OlapChart chart = new C1OlapChart();
            chart.ChartType = chartType;
            chart.DataSource = olapPanel;

            var pane = new ContentPane();
            if (string.IsNullOrEmpty(contentPaneName))
            {
                // The "N" format gives 32 hex digits with no hyphens, so the only underscore is
                // the separator, for example "Bar_" followed by 32 digits; the Load path splits on
                // that separator.
                var guid = Guid.NewGuid().ToString("N");
                pane.Name = $"{(chartType).ToString()}_{guid}";
            }
            else
                pane.Name = contentPaneName;

            pane.Content = chart;
            pane.Header = chart.ChartTitle;
            // The tab shows an icon chosen by chart type through a pack URI.
            pane.TabHeader = new Image { Source = new BitmapImage(new Uri(GetIcon(chartType))) };

            // Closing the pane removes it from the dock manager instead of hiding it.
            pane.CloseAction = PaneCloseAction.RemovePane;

            dashboardTileView.Panes.Add(pane);
        }

        /// <summary>
        /// Builds a pack URI into this assembly's Images folder; Column uses "Chart.png" and any
        /// unmatched type uses "Chart-Point.png".
        /// </summary>
        private string GetIcon(ChartType chartType)
        {
            var iconFile = "pack://application:,,,/RenneBex.Modules.Dashboard;component/Images/{0}";
            if (chartType == ChartType.Bar)
                iconFile = string.Format(iconFile, "Chart-Bar.png");
            else if (chartType == ChartType.Area)
                iconFile = string.Format(iconFile, "Chart-Area.png");
            else if (chartType == ChartType.Column)
                iconFile = string.Format(iconFile, "Chart.png");
            else if (chartType == ChartType.Pie)
                iconFile = string.Format(iconFile, "Chart-Pie.png");
            else if (chartType == ChartType.Line)
                iconFile = string.Format(iconFile, "Chart-Line.png");
            else
                iconFile = string.Format(iconFile, "Chart-Point.png");

            return iconFile;
        }

    }
}
