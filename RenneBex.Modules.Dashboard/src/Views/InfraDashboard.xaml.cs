/*
 * Hosts a second dashboard laid out with an Infragistics tile manager, where each OLAP chart sits
 * in a XamTile on a three-column grid. Charts arrive from a "PivotData" drop or from a loaded
 * report, and createChart binds each one to the given OLAP panel. Before a tile is added,
 * arrangeTile works out its row, column and span from the current item count. Closing a tile
 * triggers ResetTilesColumnSpan, which empties the manager and re-adds every tile through
 * arrangeTile in order. Clearing, printing and report load, save and print options arrive as
 * aggregator events subscribed in the constructor.
 */
namespace RenneBex.Modules.Dashboard.Views
{
    using global::C1.WPF.Olap;
    using global::C1.WPF.FlexGrid;
    using Infragistics.Controls.Layouts;
    using Infragistics.Windows.OutlookBar;
    using Microsoft.Win32;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Dialogs;
    using RenneBex.Modules.Dashboard.Menus;
    using Prism.Events;
    using Prism.Logging;
    using System;
    using System.IO;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml;

    /// <summary>
    /// Interaction logic for InfraDashboard.xaml
    /// </summary>
    [RibbonTabAttribute(typeof(HomeTab))]
    public partial class InfraDashboard : Infrastructure.ViewBase
    {
        public IEventAggregator _eventAggregator;
        public ILoggerFacade _logger;
        /// <summary>
        /// InitializeComponent runs before the three subscriptions, so dashboardTileView and
        /// dashboardGrid exist whenever a handler runs.
        /// </summary>
        public InfraDashboard(DashboardViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel, eventAggregator, logger)
        {
            this.InitializeComponent();
            _eventAggregator = eventAggregator;
            _logger = logger;

            // ClearDashboard and PrintDashboard pass a string that the handlers ignore;
            // ConfigReport passes an OlapModel whose action selects the work.
            _eventAggregator.GetEvent<ClearDashboard>().Subscribe(clearDashboard);
            _eventAggregator.GetEvent<ConfigReport>().Subscribe(openOrSaveReport);
            _eventAggregator.GetEvent<PrintDashboard>().Subscribe(printDashboard);
        }

        private void clearDashboard(string action)
        {
            clearCharts();
        }

        private void clearCharts()
        {
            dashboardTileView.Items.Clear();
        }

        /// <summary>
        /// Prints dashboardGrid scaled into the printer's imageable area, with the main window's
        /// outlook bar minimised meanwhile. When there are no tiles it only shows a message.
        /// </summary>
        private void printDashboard(string obj)
        {
            if (this.dashboardTileView.Items.Count > 0)
            {
                var outlookbar = Application.Current.MainWindow.FindName("outlookbar") as XamOutlookBar;
                PrintDialog printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    outlookbar.IsMinimized = true;
                    Transform origTransform = this.LayoutTransform;
                    Size size = new Size(this.ActualWidth, this.ActualHeight);

                    PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                    Size extent = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);
                    // Math.Min keeps the aspect ratio; for example, a 1200 by 900 view on a 720 by
                    // 960 area gives min(0.6, about 1.07) = 0.6.
                    double scale = Math.Min(extent.Width / this.ActualWidth, extent.Height / this.ActualHeight);
                    this.LayoutTransform = new ScaleTransform(scale, scale);
                    this.Measure(extent);
                    this.Arrange(new Rect(new Point(0, 0), extent));
                    printDialog.PrintVisual(this.dashboardGrid, "Portfolio Dashboard");
                    // Putting back the saved transform and running layout at the saved size
                    // restores the on-screen view.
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
        /// Handles the action carried in the model; any action other than Load, Save, Print or
        /// PrintOptions is ignored.
        /// </summary>
        private void openOrSaveReport(OlapModel model)
        {
            if (model.action == "Load")
            {
                try
                {
                    // The tiles are cleared only when the file exists; for a missing path the
                    // dashboard is left as it was.
                    if (File.Exists(model.filePath))
                    {
                        clearCharts();
                        using (XmlReader reader = XmlReader.Create(model.filePath))
                        {
                            // Each C1OlapChart element anywhere in the file yields a chart of its
                            // ChartType attribute, bound to model.olapPanel; no other chart
                            // settings from the file are read.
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
                    // Tiles added before an error stay on the dashboard after this message.
                    MsgBox.Show("Invalid report file", ex.Message, MessageBoxButtons.OK);
                }
            }
            else if (model.action == "Save")
            {
                try
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "XML (*.xml)|*.xml";
                    saveFileDialog.DefaultExt = "xml";
                    string tempfile = string.Empty;
                    string viewDefinition = string.Empty;
                    if (saveFileDialog.ShowDialog().Value)
                    {
                        tempfile = Path.GetFullPath(saveFileDialog.FileName);

                        var items = dashboardTileView.Items.Count;

                        // copiedItems refers to the live item collection; copying it into the
                        // array gives the loop a snapshot of the tiles.
                        var copiedItems = dashboardTileView.Items;
                        int count = items;

                        XamTile[] tiles = new XamTile[copiedItems.Count];
                        copiedItems.CopyTo(tiles, 0);

                        // Each chart's XML overwrites the chosen file and is read back at once, so
                        // viewDefinition collects the XML of every chart, separated by newlines.
                        for (int row = 0; row < count; row++)
                        {
                            var tileObj = tiles[row];

                             var tileViewItemObj = tileObj as XamTile;
                            C1OlapChart olapchart = tileViewItemObj.Content as C1OlapChart;
                            olapchart.WriteXml(tempfile);
                            viewDefinition = string.Format("{0}{1}{2}", viewDefinition, Environment.NewLine, File.ReadAllText(tempfile));
                        }
                        // The output is one C1OlapPage element holding model.viewDefinition
                        // followed by the chart XML, written over the same file.
                        string writeFile = string.Format("<C1OlapPage>{0}{1}{2}{3}</C1OlapPage>"
                                            , Environment.NewLine, model.viewDefinition, viewDefinition, Environment.NewLine);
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
                // A Print action sent through ConfigReport does nothing here; printing runs from
                // the PrintDashboard subscription.
                return;
            }
            else if (model.action == "PrintOptions")
            {
                // The options object is stored on the shared model instance before the options
                // control is built from it.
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

                // Grid and raw-data sections are turned off again on the control, so only the
                // chart section is offered.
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
                // The 600 by 350 modal window is centred on screen over a translucent grey
                // backdrop with an alpha of 80 out of 255.
                c1Window.ModalBackground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(80, 80, 80, 80));
                c1Window.ShowModal();
            }
        }

        /// <summary>
        /// Only data in the "PivotData" format is used; it is read as an OlapModel and turned into
        /// one chart.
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
        /// Copy is set when "PivotData" is absent or when the tile manager raised the event itself;
        /// otherwise the effects are left unchanged.
        /// </summary>
        private void dashboardTileView_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("PivotData") || (sender == e.Source))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// The tile is placed before it is added, because arrangeTile counts the existing items to
        /// find the new tile's slot.
        /// </summary>
        private void createChart(C1.WPF.Olap.ChartType chartType, C1OlapPanel olapPanel)
        {
            C1OlapChart chart = new C1OlapChart();

            chart.ChartType = chartType;
            chart.DataSource = olapPanel;

            XamTile tile = new XamTile();
            tile.Content = chart;
            tile.Header = chart.ChartTitle;
            arrangeTile(tile, 3);
            dashboardTileView.Items.Add(tile);
        }

        /// <summary>
        /// Lays tiles out in rows of factor columns, taking the new tile's 1-based position as the
        /// current count plus one. The new tile stretches across what is left of its row, and the
        /// first earlier tile whose span is not 1 is narrowed back to 1.
        /// </summary>
        private void arrangeTile(XamTile tileViewItem, int factor)
        {
            var copiedItems = dashboardTileView.Items;
            XamTile[] tiles = new XamTile[copiedItems.Count];
            dashboardTileView.Items.CopyTo(tiles, 0);

            int itemsCount = dashboardTileView.Items.Count + 1;
            // With factor 3, position 1 gives row 0, column 0, span 3 and position 2 gives row 0,
            // column 1, span 2. Position 3 gives row 0, column 2, span 1, and position 4 starts
            // row 1 at column 0 with span 3.
            int tile_Row = itemsCount / factor;
            int tile_Column = itemsCount % factor;

            int columnSpan = 1;
            
            if (itemsCount > 1)
            {
                // Only the first tile whose span differs from 1 is reset, then the loop stops.
                foreach (var tile in tiles)
                {
                    if (XamTileManager.GetColumnSpan(tile) != columnSpan)
                    {
                        SetTileColumnSpan(tile, columnSpan);
                        break;
                    }
                }
            }

            // A position that is a multiple of factor ends its row: it takes the previous quotient
            // row and the last column, and keeps span 1. For position 6 that is row 6/3 − 1 = 1,
            // column 2.
            if (tile_Column == 0)
            {
                tile_Row = tile_Row - 1;
                tile_Column = factor - 1;
            }
            else
            {
                tile_Column = tile_Column - 1;
                // For remainder r the zero-based column is r − 1. A tile starting a row spans all
                // factor columns; otherwise it spans the factor − column columns left, so position
                // 5 gives column 1 and span 2.
                columnSpan = (tile_Column == 0) ? factor : factor - tile_Column;
            }

            SetTileColumnSpan(tileViewItem, columnSpan);
            XamTileManager.SetColumn(tileViewItem, tile_Column);
            XamTileManager.SetRow(tileViewItem, tile_Row);
        }

        /// <summary>
        /// Rebuilds the layout from scratch: the tiles are snapshotted and the manager is emptied.
        /// Each tile is then re-placed and re-added in turn, so arrangeTile sees the count grow
        /// from zero.
        /// </summary>
        private void ResetTilesColumnSpan()
        {
            var copiedItems = dashboardTileView.Items;
            XamTile[] tiles = new XamTile[copiedItems.Count];
            dashboardTileView.Items.CopyTo(tiles, 0);
            dashboardTileView.Items.Clear();

            foreach (var tile in tiles)
            {
                arrangeTile(tile, 3);
                dashboardTileView.Items.Add(tile);
            }
        }

        /// <summary>
        /// Sets the ColumnSpan attached property that XamTileManager reads for this tile.
        /// </summary>
        private void SetTileColumnSpan(XamTile xamTile, int columnSpan)
        {
            XamTileManager.SetColumnSpan(xamTile, columnSpan);
        }

        private void removeChart(Infragistics.Controls.Layouts.XamTile tileViewItem)
        {
            dashboardTileView.Items.Remove(tileViewItem);
        }

        /// <summary>
        /// Maps a chart type name to ChartType by comparing it with each enum member's ToString.
        /// For example, "Line" gives Line, while null or an unmatched name gives Scatter.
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
        /// Once a tile has closed, positions and spans are rebuilt for every tile still in the
        /// manager.
        /// </summary>
        private void dashboardTileView_TileClosed(object sender, TileClosedEventArgs e)
        {
            ResetTilesColumnSpan();
        }
    }
}
