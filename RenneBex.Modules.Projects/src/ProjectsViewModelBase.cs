/*
 * Turns ribbon command strings into actions: each string opens a modal dialog through
 * IDialogService, is published on the event aggregator for handlers elsewhere, or runs a layout or
 * Excel import. ProjectsCommand sends its string to ExecuteProjectsCommand.
 * LayoutSaveAsDialogCommand handles "LayoutSaveAs" itself and passes "PrintPreview" and
 * "PageSetup" on to ExecuteProjectsCommand. A dialog is named by a view name with
 * NavigationParameters appended. The timescale dialog instead gets its settings through a shared
 * static lookup that is refilled from ProjectsService just before the dialog opens.
 */
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Import;
using RenneBex.Infrastructure.Layout;
using RenneBex.Services;
using CefSharp;
using Microsoft.Practices.Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Linq;
using System.Security.Authentication.ExtendedProtection;
using System.Windows;
using System.Collections.Generic;
using RenneBex.Infrastructure.Setting;

namespace RenneBex.Modules.Projects
{
    /// <summary>
    /// Derived view models can override the virtual command and helper methods. The services come
    /// in through the constructor and sit behind private setters, so subclasses can read them but
    /// not replace them.
    /// </summary>
    public class ProjectsViewModelBase : NavigationAwareViewModelBase
    {
        /// <summary>
        /// Passed to each ImportLayout and ImportExcel object that ExecuteProjectsCommand creates.
        /// </summary>
        protected ILoggerFacade _logger;

        #region public properties

        protected IProjectReaderService _fileReader { get; private set; }

        protected IEventAggregator EventAggregator { get; private set; }
        protected IProjectsService ProjectsService { get; private set; }
        protected IDialogService DialogService { get; private set; }

        #endregion


        #region View Methods
        
        public MessageBoxService messageBoxService { get; private set; }
        

        #endregion

        #region Commands

        /// <summary>
        /// Its CanExecute returns false for a null or empty action, so controls bound to it are
        /// disabled without a parameter.
        /// </summary>
        public DelegateCommand<string> ProjectsCommand { get; private set; }
        /// <summary>
        /// Its CanExecute always returns true, so its enabled state never depends on the parameter.
        /// </summary>
        public DelegateCommand<string> LayoutSaveAsDialogCommand { get; private set; }
        #endregion


        /// <summary>
        /// The commands are built last, after every service they use has been assigned.
        /// </summary>
        public ProjectsViewModelBase(IEventAggregator eventAggragator, IDialogService dialogService, IProjectsService projectsService,
                              IProjectReaderService fileReader, ILoggerFacade logger)
        {
            this.EventAggregator = eventAggragator;
            this.ProjectsService = projectsService;
            this.DialogService = dialogService;
            this._fileReader = fileReader;
            this._logger = logger;
            this.messageBoxService = new MessageBoxService();
            this.ProjectsCommand = new DelegateCommand<string>(this.ExecuteProjectsCommand, this.CanExecuteProjectsCommand);
            this.LayoutSaveAsDialogCommand = new DelegateCommand<string>(this.ExecuteLayoutDialogCommand, this.CanExecuteLayoutDialogCommand);
        }

        /// <summary>
        /// Cef.Initialize may run only once per process, so the IsInitialized check makes repeat
        /// calls do nothing. With shutdownOnExit false, CefSharp does not shut itself down when the
        /// application exits.
        /// </summary>
        void InitWebBrowser()
        {
            if (!Cef.IsInitialized)
            {
                var settings = new CefSharp.CefSettings();
                // This relative path points at the x86 subprocess executable.
                settings.BrowserSubprocessPath = "x86/CefSharp.BrowserSubprocess.exe";
                Cef.Initialize(settings, shutdownOnExit: false);

            }
        }

        #region Command Methods

        protected virtual bool CanExecuteLayoutDialogCommand(string arg)
        {
            return true;
        }
        /// <summary>
        /// The three checks are independent but match different strings, so at most one runs, and
        /// any other string does nothing.
        /// </summary>
        protected virtual void ExecuteLayoutDialogCommand(string obj)
        {
            if (obj.Equals("LayoutSaveAs"))
            {
                NavigationParameters n = new NavigationParameters();
                n.Add("TimeScaleUnitViewType", "ProjectView");
                // Appending n gives a key such as
                // "LayoutSettingView?TimeScaleUnitViewType=ProjectView", because
                // NavigationParameters renders as a query string.
                this.DialogService.ShowModalDialog($"{"LayoutSettingView"}{n}", RenneBex.Modules.Projects.Resources.ResourceStrings.LayoutSaveAsDialog_Title_Text);
            }
            if(obj.Equals("PrintPreview"))
            {
                this.ExecuteProjectsCommand(obj);
            }
            if (obj.Equals("PageSetup"))
            {
                this.ExecuteProjectsCommand(obj);
            }
        }

        /// <summary>
        /// Matching uses exact, case-sensitive string equality. A string that matches no branch is
        /// ignored. The forwarded names such as "CreatePortforlio" must match their subscribers'
        /// spelling character for character.
        /// </summary>
        protected virtual void ExecuteProjectsCommand(string action)
        {
            if (action.Equals("Load"))
            {
                //Dialog box for confirmation
                NavigationParameters n = new NavigationParameters();
                // Yes means load as a new portfolio and No means load into an existing one. A
                // dialog closed without either loads nothing.
                InteractionResult m = MsgBox.Show(RenneBex.Modules.Projects.Resources.ResourceStrings.MessageBoxLoadData_Title, RenneBex.Modules.Projects.Resources.ResourceStrings.MessageBoxLoadData_Message_Text, MessageBoxButtons.YesNo);
                // The No path is valid only if some portfolio already exists. Otherwise the user
                // gets an OK message and no dialog opens.
                if (m == InteractionResult.No)
                {
                    if (IsPortfolioExist())
                    {
                        n.Add("LoadToPortfolio", "Yes");
                        DialogService.ShowModalDialog($"{"LoadPortfolioView"}{n}", RenneBex.Modules.Projects.Resources.ResourceStrings.LoadPortfolioDialogTitle_Text);
                    }
                    else
                    {
                        RenneBex.Infrastructure.MsgBox.Show(RenneBex.Modules.Projects.Resources.ResourceStrings.MessageBox_Portfolio_NotExistTitle_Text, RenneBex.Modules.Projects.Resources.ResourceStrings.MessageBox_Portfolio_NotExist_MessageText, RenneBex.Infrastructure.Dialogs.MessageBoxButtons.OK);
                    }
                }
                else if (m == InteractionResult.Yes)
                {
                    // An empty string is published to clear the selected portfolio before the
                    // configuration dialog opens with LoadToPortfolio set to "No".
                    EventAggregator.GetEvent<ClearSelectedPortfolioEvent>().Publish(string.Empty);
                    n.Add("LoadToPortfolio", "No");
                    this.DialogService.ShowModalDialog($"{"ProjectConfigurationView"}{n}", Projects.Resources.ResourceStrings.ProjectConfigurationDialogTitle_Text);
                }
            }
            else
            {
                // These actions are not handled here. The same action string is published on
                // RibbonButtonToolEvent for subscribers to act on.
                if (action.Equals("Open") || action.Equals("Close") || action.Equals("CreatePortforlio") || action.Equals("Rename") || action.Equals("Delete") || action.Equals("PrintPortforlio") || action.Equals("ExportToExcelPortfolio"))
                {
                    this.EventAggregator.GetEvent<RibbonButtonToolEvent>().Publish(action);
                }
                else
                {
                    if (action.Equals("PrintPreview"))
                    {
                        NavigationParameters n = new NavigationParameters();
                        n.Add("TimeScaleUnitViewType", "ProjectView");
                        this.DialogService.ShowModalDialog($"{"PrintPreviewView"}{n}", RenneBex.Modules.Projects.Resources.ResourceStrings.PrintPreview_DialogTitle_Text);
                    }
                    else if (action.Equals("PageSetup"))
                    {
                        NavigationParameters n = new NavigationParameters();
                        n.Add("TimeScaleUnitViewType", "ProjectView");
                        this.DialogService.ShowModalDialog($"{"PageSetUpView"}{n}", RenneBex.Modules.Projects.Resources.ResourceStrings.PageSetup_DialogTitle_Text);
                    }
                    else if (action.Equals("GanttChartColumnSetting"))
                    {
                        // No parameters are appended, so the dialog key is just the view name.
                        this.DialogService.ShowModalDialog($"{"GanttChartColumnSettingView"}", RenneBex.Modules.Projects.Resources.ResourceStrings.GanttChartColumnSetting_DialogTitle_Text);
                    }
                    else if(action.Equals("TimescaleUnit"))
                    {
                        NavigationParameters n = new NavigationParameters();
                        n.Add("TimeScaleUnitViewType", "ProjectView");
                        // The three settings are read from ProjectsService each time, so the
                        // dialog sees the current values.
                        var unitTypeViewParameter = GetUnitTypeSetting();
                        var timeScaleDisplayFormat = GetUnitTypeDisplayFormat();
                        var dateFormat = GetDateFormat();
                        // The lookup is static and shared, so it is cleared and its three keys are
                        // added again before the dialog is shown. Each time the dialog opens, it
                        // gets exactly this set.
                        UnitTypeViewParameters.parametersLookup.Clear();
                        UnitTypeViewParameters.parametersLookup.Add("UnitTypeViewParameterkey", unitTypeViewParameter);
                        UnitTypeViewParameters.parametersLookup.Add("TimeScaleDisplayFormatKey", timeScaleDisplayFormat);
                        UnitTypeViewParameters.parametersLookup.Add("DateFormatKey", dateFormat);
                        this.DialogService.ShowModalDialog($"{"GanttTimescaleUnitTypeSetting"}{n}", RenneBex.Modules.Projects.Resources.ResourceStrings.TimescaleUnitSetting_DialogTitle_Text);
                    }
                    else if (action.Equals("ExportLayout"))
                    {
                        this.DialogService.ShowModalDialog($"{"ExportLayout"}", RenneBex.Modules.Projects.Resources.ResourceStrings.ProjectExportLayout_Dialog_TitleText);
                    }
                    else if(action.Equals("ImportLayout"))
                    {
                        // A new importer is created for each command and gets the logger and event
                        // aggregator.
                        ImportLayout l = new ImportLayout(_logger, EventAggregator);
                        l.Import();
                    }
                    else if (action.Equals("ImportExcelProject"))
                    {
                        ImportExcel ie = new ImportExcel(_logger, EventAggregator);
                        ie.Import();
                    }
                    else if (action.Equals("DownloadExcelTemplate"))
                    {
                        // Like the actions above, this one is only published on
                        // RibbonButtonToolEvent.
                        this.EventAggregator.GetEvent<RibbonButtonToolEvent>().Publish(action);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for any non-empty string, even one that ExecuteProjectsCommand has no
        /// branch for.
        /// </summary>
        protected virtual bool CanExecuteProjectsCommand(string action)
        {
            if (!String.IsNullOrEmpty(action)) { return true; }
            return false;
        }

        
        #endregion

        #region Overrided MustOverride Methods
        /// <summary>
        /// Only forwards to the base implementation and adds no behaviour of its own.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The mode is whatever the caller passes, but ProjectsId is always "Columns". For example,
        /// "Edit" gives ProjectsMode=Edit and ProjectsId=Columns.
        /// </summary>
        protected virtual NavigationParameters CreateProjectsParameter(string projectsMode)
        {
            var parameter = new NavigationParameters();

            parameter.Add("ProjectsMode", projectsMode);
            var projectsId = "Columns";
            parameter.Add("ProjectsId", projectsId);
            return parameter;
        }
        
        /// <summary>
        /// Only ProjectsCommand is refreshed. LayoutSaveAsDialogCommand's CanExecute is constant,
        /// so it never needs a refresh.
        /// </summary>
        protected virtual void RaiseCanExecuteEvents()
        {
            this.ProjectsCommand.RaiseCanExecuteChanged();
        }
        #endregion

        /// <summary>
        /// Walks the top-level nodes and returns true at the first Projects node with at least one
        /// non-Open child. It returns false for an empty root or when no Projects node has such a
        /// child.
        /// </summary>
        protected bool IsPortfolioExist()
        {
            foreach (ProjectsItem pi in ProjectsService.ProjectRoot)
            {
                if (pi.NodeType == NodeTypes.Projects)
                {
                    // Portfolios are the children of the Projects root other than its Open node
                    // (as LoadPortfolioView lists them).
                    int t = pi.Children.Where(ee => ee.NodeType != NodeTypes.Open).ToList().Count();
                    if (t > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This getter and the two below each call GetGanttChartColumns with a different Types key:
        /// unit type, unit display format and date format. The TimescaleUnit branch puts their
        /// results in the shared lookup.
        /// </summary>
        public Dictionary<string, string> GetUnitTypeSetting()
        {
            return ProjectsService.GetGanttChartColumns(Types.ProjectUnitType);
        }

        public Dictionary<string, string> GetUnitTypeDisplayFormat()
        {
            return ProjectsService.GetGanttChartColumns(Types.ProjectUnitDisplayFormat);
        }

        public Dictionary<string, string> GetDateFormat()
        {
            return ProjectsService.GetGanttChartColumns(Types.ProjectDateFormat);
        }
    }
}
