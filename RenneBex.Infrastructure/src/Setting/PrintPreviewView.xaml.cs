/*
 * Shows a print preview sized to the primary screen less 200 units in each direction. On each
 * navigation it keeps the parameters, then publishes its XamReportPreview control on the project
 * or activity preview event, chosen by TimeScaleUnitViewType. Its page setup button opens the page
 * setup view as a modal dialog.
 */
using Infragistics.Win;
using Infragistics.Windows.Reporting;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Resources;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenneBex.Infrastructure.Setting
{
    public partial class PrintPreviewView : ViewBase
    {
        public IEventAggregator _eventAggregator;
        private ILoggerFacade _logger;
        /// <summary>
        /// Replaced on each navigation. Before the first one it is null, and String.Format then
        /// adds nothing after "PageSetUpView".
        /// </summary>
        private NavigationParameters navigationContextView;
        protected IDialogService DialogService { get; private set; }

        public PrintPreviewView(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _logger = logger;
            this.DialogService = dialogService;
            PreviewWindow.Width = System.Windows.SystemParameters.PrimaryScreenWidth - 200;
            PreviewWindow.Height = System.Windows.SystemParameters.PrimaryScreenHeight - 200;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.navigationContextView = navigationContext.Parameters;
            base.OnNavigatedTo(navigationContext);
            string timeScaleUnitViewType = navigationContext.Parameters["TimeScaleUnitViewType"] as string;

            try
            {
                // A null or empty value, or any name other than the two checked, publishes
                // nothing.
                if (!String.IsNullOrEmpty(timeScaleUnitViewType))
                {
                    if (timeScaleUnitViewType.Equals("ProjectView"))
                    {
                        _eventAggregator.GetEvent<ProjectPrintPreviewGanttEvent>().Publish(XamReportPreview);
                    }
                    else if (timeScaleUnitViewType.Equals("ActivityView"))
                    {
                        _eventAggregator.GetEvent<ActivitiesPrintPreviewGanttEvent>().Publish(XamReportPreview);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message + Environment.NewLine + "StackTrace :" + ex.StackTrace, Category.Exception, Priority.High);
            }
        }

        private void PageSetUp_Click(object sender, RoutedEventArgs e)
        {
            // Appends the stored parameters, in their string form, to "PageSetUpView" to build the
            // name of the dialog to show.
            DialogService.ShowModalDialog(String.Format("{0}{1}", "PageSetUpView",navigationContextView), ResourceStrings.PageSetUP_ButtonToolCaption);
        }
    }
}
