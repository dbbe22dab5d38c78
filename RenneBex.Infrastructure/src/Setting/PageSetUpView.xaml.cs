/*
 * Lets the user edit print page setup (header, footer, four margins, paper size, orientation,
 * border, and which of the table, all columns and Gantt chart to print) and passes the result on
 * through Prism events. On navigation it takes the project or activity view from the
 * TimeScaleUnitViewType parameter and publishes that view's get-setting event. It then hands a
 * fresh PrintManager out through a second event before reading the shared
 * PageSetUpViewParameter.lookup and that manager into the controls. The OK handler builds a
 * PageSetUpModel, publishes it for the same view, stores it as the lookup's only entry and closes
 * the dialog. Radio handlers keep orientation and border choices in fields that OK reads.
 */
using Infragistics.Win;
using RenneBex.Infrastructure.Dialogs;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;

namespace RenneBex.Infrastructure.Setting
{
    public partial class PageSetUpView : ViewBase
    {
        public IEventAggregator _eventAggregator;
        private ILoggerFacade _logger;
        /// <summary>
        /// Orientation text held between a radio click and OK; it stays null until set, and OK then
        /// treats it as Portrait.
        /// </summary>
        private string orientation;
        /// <summary>
        /// Border choice as a radio button's content text; it stays null until set, and OK then
        /// uses the None button's text.
        /// </summary>
        private string border;
        /// <summary>
        /// Last non-empty TimeScaleUnitViewType seen, kept across navigations so that a later
        /// navigation without the parameter reuses it.
        /// </summary>
        private string currentView;

        public PageSetUpView(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _logger = logger;
            FillPageSize();
        }

        /// <summary>
        /// Lists the default printer's paper sizes in the combo, showing each by PaperName. The
        /// list order matters because OK stores the combo index as RawKind. Any exception is
        /// swallowed, and the combo is left without items.
        /// </summary>
        private void FillPageSize()
        {
            try
            {
                List<PaperSize> paperSizes = new List<PaperSize>();
                PrinterSettings settings = new PrinterSettings();
                foreach (PaperSize p in settings.PaperSizes)
                {
                    paperSizes.Add(p);
                }
                cbPageSize.ItemsSource = paperSizes;
                cbPageSize.DisplayMemberPath = "PaperName";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the controls from the model stored under "PageSetUpSetting". Without that key,
        /// every control keeps the value it already has.
        /// </summary>
        private void GetPageSetUpSetting(PrintManager printManager)
        {
            if (PageSetUpViewParameter.lookup.ContainsKey("PageSetUpSetting"))
            {
                // Takes the lookup's first value instead of the keyed one; after OK it holds just
                // this single entry, because OK clears the lookup before adding.
                PageSetUpModel pageSetup = PageSetUpViewParameter.lookup.FirstOrDefault().Value as PageSetUpModel;
                if (pageSetup != null)
                {
                    txtHeader.Text = pageSetup.Header;
                    txtFooter.Text = pageSetup.Footer;
                    cbDisplayLeft.Text = pageSetup.MarginLeft.ToString();
                    cbDisplayRight.Text = pageSetup.MarginRight.ToString();
                    cbDisplayBottom.Text = pageSetup.MarginBottom.ToString();
                    txtDisplayTop.Text = pageSetup.MarginTop.ToString();
                    allColumns.IsChecked = pageSetup.AllColumns;
                    // These two boxes come from the PrintManager, not the stored model, so they
                    // show the flags the manager carries after the events ran.
                    ganttChart.IsChecked = printManager.IsTimelineVisible;
                    activityTable.IsChecked = printManager.IsGridVisible;
                    // RawKind holds the combo index saved by OK, so this reselects the same paper
                    // only while the printer's list keeps its order.
                    cbPageSize.SelectedIndex = pageSetup.RawKind;
                    // Only a stored "Landscape" selects landscape; any other value, including
                    // null, selects Portrait.
                    if (pageSetup.Orientation == Infragistics.Windows.Reporting.PageOrientation.Landscape.ToString())
                    {
                        LandScape.IsChecked = true;
                        Potrait.IsChecked = false;
                        orientation = Infragistics.Windows.Reporting.PageOrientation.Landscape.ToString();
                    }
                    else
                    {
                        LandScape.IsChecked = false;
                        Potrait.IsChecked = true;
                        orientation = Infragistics.Windows.Reporting.PageOrientation.Portrait.ToString();
                    }
                    // Only a value equal to the name of UIElementBorderStyle.None selects None;
                    // anything else, including null, selects EveryPage. The field then gets the
                    // button's content text.
                    if (pageSetup.Border == Infragistics.Win.UIElementBorderStyle.None.ToString())
                    {
                        EveryPage.IsChecked = false;
                        None.IsChecked = true;
                        border = None.Content.ToString();
                    }
                    else
                    {
                        EveryPage.IsChecked = true;
                        None.IsChecked = false;
                        border = EveryPage.Content.ToString();
                    }
                }
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            string timeScaleUnitViewType = navigationContext.Parameters["TimeScaleUnitViewType"] as string;

            try
            {
                // A new PrintManager is made on each navigation; it is handed out through the
                // state event and then read for its grid and timeline flags.
                PrintManager printManager = new PrintManager();
                if (!String.IsNullOrEmpty(timeScaleUnitViewType))
                {
                    currentView = timeScaleUnitViewType;
                }
                // Any view name other than "ProjectView" takes the activity branch. Both branches
                // publish the two events before reading the settings.
                if (currentView.Equals("ProjectView"))
                {
                    _eventAggregator.GetEvent<ProjectPageSetUPGetSettingEvent>().Publish("");
                    _eventAggregator.GetEvent<ProjectGetGanttTableStateEvent>().Publish(printManager);
                    GetPageSetUpSetting(printManager);
                }
                else
                {
                    _eventAggregator.GetEvent<ActivitiesPageSetUPGetSettingEvent>().Publish("");
                    _eventAggregator.GetEvent<ActivityGetGanttTableStateEvent>().Publish(printManager);
                    GetPageSetUpSetting(printManager);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message + Environment.NewLine + "StackTrace :" + ex.StackTrace, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Gathers every control into a new PageSetUpModel. It returns early, saving nothing and
        /// leaving the dialog open, if any margin fails to parse.
        /// </summary>
        private void PageSetupOkButton_Click(object sender, RoutedEventArgs e)
        {
            PageSetUpModel pageSetUpModel = new PageSetUpModel();

            // Untouched radio buttons leave these fields null. Once a default is filled in here,
            // it stays in the field for later clicks.
            if (orientation == null)
            {
                orientation = Infragistics.Windows.Reporting.PageOrientation.Portrait.ToString();
            }
            if (border == null)
            {
                border = None.Content.ToString();
            }

            pageSetUpModel.Orientation = orientation;
            pageSetUpModel.Header = txtHeader.Text;
            pageSetUpModel.Footer = txtFooter.Text;
            pageSetUpModel.PageHeaderTemplate = Resources["PagePresenterHeaderTemplate"] as DataTemplate;
            pageSetUpModel.PageFooterTemplate = Resources["PagePresenterFooterTemplate"] as DataTemplate;
            double marginLeft, marginRight, marginBottom, marginTop;
            // Each margin must parse as a double. For example, "0.5" passes, but "abc" in any box
            // returns here before anything is published or stored.
            if (!double.TryParse(cbDisplayLeft.Text, out marginLeft) || !double.TryParse(cbDisplayRight.Text, out marginRight)
                || !double.TryParse(cbDisplayBottom.Text, out marginBottom) || !double.TryParse(txtDisplayTop.Text, out marginTop))
            {
                return;
            }
            pageSetUpModel.MarginLeft = marginLeft;
            pageSetUpModel.MarginRight = marginRight;
            pageSetUpModel.MarginBottom = marginBottom;
            pageSetUpModel.MarginTop = marginTop;
            // No selected size, for example an empty list, leaves the paper fields empty, as in
            // the default setup, and the printer's own paper is used.
            PaperSize selectedSize = (PaperSize)cbPageSize.SelectedItem;
            if (selectedSize != null)
            {
                pageSetUpModel.PaperName = selectedSize.PaperName;
                pageSetUpModel.Width = selectedSize.Width;
                pageSetUpModel.Height = selectedSize.Height;
                pageSetUpModel.Kind = selectedSize.Kind;
            }

            // With no selection, SelectedIndex is -1, and it is stored as is.
            pageSetUpModel.RawKind = cbPageSize.SelectedIndex;
            pageSetUpModel.Border = border;
            

            // IsChecked is a nullable bool, so only true counts; unchecked and indeterminate both
            // store false.
            if (activityTable.IsChecked == true && activityTable.IsChecked != null)
            {
                pageSetUpModel.ActivityTable = true;
            }
            else
            {
                pageSetUpModel.ActivityTable = false;
            }
            if (allColumns.IsChecked == true && allColumns.IsChecked != null)
            {
                pageSetUpModel.AllColumns = true;
            }
            else
            {
                pageSetUpModel.AllColumns = false;
            }
            if (ganttChart.IsChecked == true && ganttChart.IsChecked != null)
            {
                pageSetUpModel.GanttChart = true;
            }
            else
            {
                pageSetUpModel.GanttChart = false;
            }

            try
            {
                // Only "ProjectView" and "ActivityView" publish; any other view name updates only
                // the lookup.
                if (currentView.Equals("ProjectView"))
                {
                    _eventAggregator.GetEvent<PageSetUPSettingSaveEvent>().Publish(pageSetUpModel);
                }
                else if (currentView.Equals("ActivityView"))
                {
                    _eventAggregator.GetEvent<ActivitiesPageSetUPSaveSettingEvent>().Publish(pageSetUpModel);
                }
                // Clearing before adding leaves this model as the lookup's single entry, which
                // GetPageSetUpSetting reads back as the first value.
                PageSetUpViewParameter.lookup.Clear();
                PageSetUpViewParameter.lookup.Add("PageSetUpSetting", pageSetUpModel);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message + Environment.NewLine + "StackTrace :" + ex.StackTrace, Category.Exception, Priority.High);
            }
            // The dialog comes from the clicked button's CommandParameter. This runs even when
            // publishing threw and the error was logged.
            RibbonLessDialog dialog = (sender as System.Windows.Controls.Button).CommandParameter as RibbonLessDialog;
            dialog.Close();
        }

        /// <summary>
        /// These handlers store the button's content text rather than an enum name, so the saved
        /// value is whatever the button shows.
        /// </summary>
        private void LandScape_Click(object sender, RoutedEventArgs e)
        {
            orientation = LandScape.Content.ToString();
        }

        private void Potrait_Click(object sender, RoutedEventArgs e)
        {
            orientation = Potrait.Content.ToString();
        }

        private void EveryPage_Click(object sender, RoutedEventArgs e)
        {
            border = EveryPage.Content.ToString();
        }

        private void None_Click(object sender, RoutedEventArgs e)
        {
            border = None.Content.ToString();
        }

        /// <summary>
        /// When this fires with All Columns checked, the table box is checked too; nothing here
        /// ever unchecks it.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (allColumns.IsChecked == true && allColumns.IsChecked != null)
            {
                activityTable.IsChecked = true;
            }
        }
    }
}
