/*
 * Hosts a dashboard of OLAP charts, each wrapped in a C1 tile, and reacts to application-wide
 * events published through the Prism event aggregator. Charts are added in two ways: by dropping a
 * "PivotData" payload on the tile view, or by loading a saved report. In both cases the chart type
 * text is turned into a ChartType, and createChart binds the new chart to the supplied OLAP panel.
 * Saving writes each chart's XML into one page file, and clearing empties the tile view. Printing
 * temporarily rescales the whole view to fit the printer's imageable area and then restores it.
 */
namespace RenneBex.Modules.Dashboard.Views
{
    using C1.WPF.Olap;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Dialogs;
    using RenneBex.Modules.Dashboard.Menus;
    using Microsoft.Win32;
    using Prism.Events;
    using Prism.Logging;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using Infragistics.Windows.OutlookBar;
    using Infragistics;
    using System.Printing;
    using System.Windows.Media;
    using C1.WPF.FlexGrid;

    /// <summary>
    /// Interaction logic for DashboardView.xaml
    /// </summary>
    [RibbonTabAttribute(typeof(HomeTab))]
    public partial class DashboardView : Infrastructure.ViewBase
    {
        /// <summary>
        /// Stored from the constructor, where it is used to subscribe the clear, report and print
        /// handlers.
        /// </summary>
        public IEventAggregator _eventAggregator;
        public ILoggerFacade _logger;

        /// <summary>
        /// Receives its view model and services by constructor injection and forwards them to the
        /// base view.
        /// </summary>
        public DashboardView(DashboardViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel, eventAggregator, logger)
        {
            // InitializeComponent must run first so that named elements such as dashboardTileView
            // and dashboardGrid exist before any subscribed handler can touch them.
            this.InitializeComponent();
            _eventAggregator = eventAggregator;
            _logger = logger;

            // Each subscription routes one published event to a handler here. ClearDashboard and
            // PrintDashboard carry a string payload that the handlers ignore. ConfigReport carries
            // an OlapModel whose action field selects load, save, print or print options.
            _eventAggregator.GetEvent<ClearDashboard>().Subscribe(clearDashboard);
            _eventAggregator.GetEvent<ConfigReport>().Subscribe(openOrSaveReport);
            _eventAggregator.GetEvent<PrintDashboard>().Subscribe(printDashboard);
        }

        /// <summary>
        /// Prints the dashboard grid scaled to fit one page; when the tile view is empty it only
        /// shows a message.
        /// </summary>
        private void printDashboard(string action)
        {
            if (this.dashboardTileView.Items.Count > 0)
            {
                // The main window's outlook bar is looked up by name so it can be minimised while
                // printing and restored afterwards.
                var outlookbar = Application.Current.MainWindow.FindName("outlookbar") as XamOutlookBar;
                PrintDialog printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    // The outlook bar is minimised only after the user confirms the print dialog,
                    // so cancelling leaves the layout untouched.
                    outlookbar.IsMinimized = true;
                    // The current transform and rendered size are saved so the view can be laid
                    // out again at its on-screen size after printing.
                    Transform origTransform = this.LayoutTransform;
                    Size size = new Size(this.ActualWidth, this.ActualHeight);

                    PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                    Size extent = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);
                    // Taking the smaller ratio keeps the aspect ratio and fits both dimensions.
                    // For example, a 1000 by 800 view on a 750 by 1000 imageable area gives
                    // min(0.75, 1.25) = 0.75.
                    double scale = Math.Min(extent.Width / this.ActualWidth, extent.Height / this.ActualHeight);
                    this.LayoutTransform = new ScaleTransform(scale, scale);
                    // Measure and Arrange at the page extent force a layout pass, so the scale
                    // transform takes effect before the visual is printed.
                    this.Measure(extent);
                    this.Arrange(new Rect(new Point(0, 0), extent));
                    printDialog.PrintVisual(this.dashboardGrid, "Portfolio Dashboard");
                    // Restoring the original transform and repeating the layout pass at the saved
                    // size returns the view to its on-screen layout.
                    this.LayoutTransform = origTransform;
                    this.Measure(size);
                    this.Arrange(new Rect(new Point(0, 0), size));
                    outlookbar.IsMinimized = false;
                }
            }
            else
            {
                MsgBox.Show("No data to print.");
            }
        }

        /// <summary>
        /// Handler for ClearDashboard; the string payload is ignored and every tile is removed.
        /// </summary>
        private void clearDashboard(string action)
        {
            clearCharts();
        }

        private void clearCharts()
        {
            dashboardTileView.Items.Clear();
        }

        /// <summary>
        /// Dispatches on model.action; a value other than the four handled strings does nothing.
        /// </summary>
        private void openOrSaveReport(OlapModel model)
        {
            if (model.action == "Load")
            {
                try
                {
                    // A missing file is ignored and the existing charts stay; the dashboard is
                    // cleared only when the file exists.
                    if (File.Exists(model.filePath))
                    {
                        clearCharts();
                        using (XmlReader reader = XmlReader.Create(model.filePath))
                        {
                            // Every element named C1OlapChart, at any depth, becomes a new chart.
                            // Only its ChartType attribute is read, and all restored charts are
                            // bound to the same model.olapPanel.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    if (reader.Name == "C1OlapChart")
                                    {
                                        string type = reader.GetAttribute("ChartType");
                                        C1.WPF.Olap.ChartType chartType = GetChartType(type);
                                        createChart(chartType, model.olapPanel);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On a read or parse failure the message is shown, but charts created before
                    // the failure remain, because clearing has already happened.
                    MsgBox.Show("Invalid report file", ex.Message, MessageBoxButtons.OK);
                }
            }
            else if (model.action == "Save")
            {
                try
                {
                    // The file the user picks serves both as scratch space for each chart's XML
                    // and as the final output.
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "XML (*.xml)|*.xml";
                    saveFileDialog.DefaultExt = "xml";
                    string tempfile = string.Empty;
                    string viewDefinition = string.Empty;
                    // ShowDialog returns a nullable bool whose Value is true only when the user
                    // confirmed, so cancelling skips the save.
                    if (saveFileDialog.ShowDialog().Value)
                    {
                        tempfile = Path.GetFullPath(saveFileDialog.FileName);

                        var items = dashboardTileView.Items.Count;

                        int count = items;
                        // Each chart overwrites the chosen file with its own XML, which is read
                        // straight back and appended after a newline. With two charts,
                        // viewDefinition ends up as newline, chart 1 XML, newline, chart 2 XML.
                        for (int row = 0; row < count; row++)
                        {
                            var tileObj = this.dashboardTileView.Items.GetItemAt(row);
                            var tileViewItemObj = tileObj as C1.WPF.TileView.C1TileViewItem;
                            // createChart builds every tile as a C1TileViewItem holding a
                            // C1OlapChart, which is what these casts expect.
                            C1OlapChart olapchart = tileViewItemObj.Content as C1OlapChart;
                            olapchart.WriteXml(tempfile);
                            viewDefinition = string.Format("{0}{1}{2}", viewDefinition, Environment.NewLine, File.ReadAllText(tempfile));
                        }
                        // The final page wraps the model's view definition, followed by the
                        // collected chart XML, in a single C1OlapPage root. It overwrites the
                        // scratch content of the same file.
                        string writeFile = string.Format("<C1OlapPage>{0}{1}{2}{3}</C1OlapPage>"
                                            ,Environment.NewLine, model.viewDefinition, viewDefinition, Environment.NewLine);
                        System.IO.File.WriteAllText(tempfile, writeFile);
                    }
                }
                catch (Exception ex)
                {
                    MsgBox.Show("Error", ex.Message, MessageBoxButtons.OK);
                }

            }
            else if (model.action == "Print")
            {
                // Print requests arriving through ConfigReport return without doing anything; the
                // PrintDashboard subscription is what prints.
                return;
            }
            else if (model.action == "PrintOptions")
            {
                // The options are stored on the model object itself, so whoever published the
                // event holds the same instance and can see them.
                model.reportOptions = new ReportOptions
                {
                    IncludeGrid = false,
                    IncludeChart = true,
                    IncludeRawData = false,
                    Margin = new Thickness(1.0),
                    ChartScale = ScaleMode.SinglePage,
                    GridScale = ScaleMode.PageWidth,
                    RawDataScale = ScaleMode.PageWidth,
                    ShowFooterSeparator = true,
                    ShowHeaderSeparator = true,
                    HeaderCenter = "&[ViewTitle]",
                    HeaderRight = "&[Date]",
                    FooterRight = "Page &[Page] of &[PageCount]"
                };
                var c1OlapReportOptions = new C1.WPF.Olap.C1OlapReportOptions(model.reportOptions);
                // Grid and raw data are switched off on the options control as well as in the
                // options object, so only the chart section is offered.
                c1OlapReportOptions.IncludeGrid = false;
                c1OlapReportOptions.IncludeRaw = false;
                c1OlapReportOptions.IncludeChart = true;
                var c1Window = new C1.WPF.C1Window();
                c1Window.Header = C1.WPF.Olap.Resources.Resources.DocumentOptions;
                c1Window.FontFamily = this.FontFamily;
                c1Window.FontSize = this.FontSize;
                c1Window.Content = c1OlapReportOptions;
                c1Window.Width = 600.0;
                c1Window.Height = 350.0;
                c1Window.CenterOnScreen();
                // The modal options window is drawn over a translucent grey backdrop, with an
                // alpha of 80 out of 255.
                c1Window.ModalBackground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(80, 80, 80, 80));
                c1Window.ShowModal();
            }
        }

        /// <summary>
        /// Acts only when the drop carries data in the "PivotData" format. It reads that data as an
        /// OlapModel and adds one chart of the model's chart type, bound to its OLAP panel.
        /// </summary>
        private void dashboardTileView_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("PivotData"))
            {
                OlapModel model = e.Data.GetData("PivotData") as OlapModel;
                C1.WPF.Olap.ChartType chartType = GetChartType(model.chartType);
                createChart(chartType, model.olapPanel);
            }
        }

        /// <summary>
        /// Builds one chart tile and appends it to the tile view; both the drop handler and report
        /// loading go through here.
        /// </summary>
        private void createChart(C1.WPF.Olap.ChartType chartType, C1OlapPanel olapPanel)
        {
            C1OlapChart chart = new C1OlapChart();

            chart.ChartType = chartType;
            chart.DataSource = olapPanel;

            C1.WPF.TileView.C1TileViewItem tileItem = new C1.WPF.TileView.C1TileViewItem();
            // The right-click handler gives each tile its own Clear Chart menu.
            tileItem.PreviewMouseRightButtonDown += TileViewItem_PreviewMouseRightButtonDown;
            tileItem.Content = chart;
            tileItem.Header = chart.ChartTitle;
            // When the tile is minimised it shows an icon chosen from the chart type instead of
            // the chart.
            tileItem.ContentMinimized = GetIcon(chartType);

            dashboardTileView.Items.Add(tileItem);
        }

        /// <summary>
        /// Builds a new context menu on every right-click, with a single Clear Chart entry. It
        /// opens the menu at once and also attaches it to the tile.
        /// </summary>
        private void TileViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            C1.WPF.TileView.C1TileViewItem item = sender as C1.WPF.TileView.C1TileViewItem;
            if (item != null)
            {
                ContextMenu menu = new ContextMenu();
                MenuItem clearChart = new MenuItem();
                clearChart.Header = "Clear Chart";
                clearChart.Icon = new System.Windows.Controls.Image
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri("pack://application:,,,/RenneBex.Modules.Dashboard;component/Images/DeleteFloder_16x16.png"))
                }; 
                // The lambda captures this tile, so the menu item removes exactly the tile that
                // was right-clicked.
                clearChart.Click += (System.Object sen, System.Windows.RoutedEventArgs args) =>
                {
                    removeChart(item);
                };

                menu.Items.Add(clearChart);
                menu.IsOpen = true;
                item.ContextMenu = menu;
            }
        }

        private void removeChart(C1.WPF.TileView.C1TileViewItem tileViewItem)
        {
            dashboardTileView.Items.Remove(tileViewItem);
        }

        /// <summary>
        /// Sets the Copy effect when the data lacks the "PivotData" format or when the tile view is
        /// itself the event source; otherwise the effects WPF supplied are left as they are.
        /// </summary>
        private void dashboardTileView_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("PivotData") || (sender == e.Source))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Maps a chart type name to ChartType by comparing it with each enum member's ToString.
        /// For example, "Pie" gives Pie, while null, an unknown name or a name differing in case
        /// falls through to Scatter.
        /// </summary>
        private C1.WPF.Olap.ChartType GetChartType(string chartType)
        {
            if (chartType == C1.WPF.Olap.ChartType.Column.ToString())
            {
                return C1.WPF.Olap.ChartType.Column;
            }
            else if (chartType == C1.WPF.Olap.ChartType.Area.ToString())
            {
                return C1.WPF.Olap.ChartType.Area;
            }
            else if (chartType == C1.WPF.Olap.ChartType.Bar.ToString())
            {
                return C1.WPF.Olap.ChartType.Bar;
            }
            else if (chartType == C1.WPF.Olap.ChartType.Pie.ToString())
            {
                return C1.WPF.Olap.ChartType.Pie;
            }
            else if (chartType == C1.WPF.Olap.ChartType.Line.ToString())
            {
                return C1.WPF.Olap.ChartType.Line;
            }
            else
            {
                return C1.WPF.Olap.ChartType.Scatter;
            }
        }

        /// <summary>
        /// Chooses the minimised-tile icon: Bar gets a ColumnIcon, Pie gets a PieIcon, and Column,
        /// Area, Line and every other type get an AreaIcon.
        /// </summary>
        private object GetIcon(C1.WPF.Olap.ChartType chartType)
        {
            if (chartType == C1.WPF.Olap.ChartType.Column)
            {
                return new AreaIcon();
            }
            else if (chartType == C1.WPF.Olap.ChartType.Area)
            {
                return new AreaIcon();
            }
            else if (chartType == C1.WPF.Olap.ChartType.Bar)
            {
                return new ColumnIcon();
            }
            else if (chartType == C1.WPF.Olap.ChartType.Pie)
            {
                return new PieIcon();
            }
            else if (chartType == C1.WPF.Olap.ChartType.Line)
            {
                return new AreaIcon();
            }
            else
            {
                return new AreaIcon();
            }
        }

        /// <summary>
        /// Creates a centred 50 by 50 image from a relative URI. Stretch.None means the bitmap is
        /// drawn at its own size inside that box.
        /// </summary>
        private static System.Windows.Controls.Image GetImage(string name)
        {
            Uri uri = new Uri(name, UriKind.Relative);
            return new System.Windows.Controls.Image
            {
                Height = 50,
                Width = 50,
                Source = new System.Windows.Media.Imaging.BitmapImage(uri),
                Stretch = System.Windows.Media.Stretch.None,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
        }
    }
}
