/*
 * Base view model for the activities screens that turns ribbon action strings into work.
 * ActivityCommand and LayoutSaveAsDialogCommand pass their string parameter to
 * ExecuteActivityCommand or ExecuteLayoutDialogCommand. Depending on the string, these open a
 * modal dialog by view name through the dialog service, or publish a Prism event that other parts
 * of the module handle. Some dialogs receive their inputs through static lookups (ViewParameters,
 * UnitTypeViewParameters), which are filled just before the dialog opens. The timescale lookups
 * are read from the projects service. Derived view models use the protected services and can
 * override the virtual handlers; the message-related hooks do nothing in this class.
 */
using System;
using System.Collections.Generic;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Layout;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Resources;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using RenneBex.Infrastructure.Prism;
using RenneBex.Business.Projects;

namespace RenneBex.Modules.Activities
{
  public class ActivitiesViewModelBase : NavigationAwareViewModelBase
  {
        #region Fields
        //This should only be accessed from the derived VM
        protected ILoggerFacade _logger;
        #endregion

        #region Properties
        /// <summary>
        /// Event aggregation instance used for pub/sub messaging
        /// </summary>
        protected IEventAggregator _eventAggregator { get; private set; }

    protected IDialogService DialogService { get; private set; }

    protected IProjectReaderService _fileReader { get; private set; }

    protected IProjectsService _projectsService { get; private set; }

    public IMessageBoxService MessageBoxService { get; private set; }

    public DelegateCommand<string> ActivityCommand { get; private set; }
    public DelegateCommand<string> LayoutSaveAsDialogCommand { get; private set; }
    #endregion

    /// <summary>
    /// Stores the injected services for use by derived view models and creates both commands.
    /// ActivityCommand is guarded by CanExecuteActivityCommand; LayoutSaveAsDialogCommand is
    /// guarded by a predicate that returns true unless it is overridden.
    /// </summary>
    public ActivitiesViewModelBase(IEventAggregator eventAggragator, IDialogService dialogService,
                                    ILoggerFacade logger, IProjectsService projectsService,
                                    IProjectReaderService fileReader, IMessageBoxService messageBoxService)
        {
            _eventAggregator = eventAggragator;
            _logger = logger;

            this.DialogService = dialogService;
            this.MessageBoxService = messageBoxService;
      this._projectsService = projectsService;
      this._fileReader = fileReader;


      this.ActivityCommand = new DelegateCommand<string>(this.ExecuteActivityCommand, this.CanExecuteActivityCommand);
      this.LayoutSaveAsDialogCommand = new DelegateCommand<string>(this.ExecuteLayoutDialogCommand, this.CanExecuteLayoutDialogCommand);
    }

    protected virtual bool CanExecuteLayoutDialogCommand(string arg)
    {
        return true;
    }

    /// <summary>
    /// Opens the layout save-as dialog itself and forwards three other actions; any other string
    /// falls through and does nothing.
    /// </summary>
    protected virtual void ExecuteLayoutDialogCommand(string action)
    {
        if (action.Equals("LayoutSaveAs"))
        {
            NavigationParameters param = new NavigationParameters();
            //For Setting LayOut save
            param.Add("TimeScaleUnitViewType", "ActivityView");
            // Prism's NavigationParameters.ToString renders the pairs as a query string, so the
            // target becomes "LayoutSettingView?TimeScaleUnitViewType=ActivityView".
            DialogService.ShowModalDialog(string.Format("{0}{1}", "LayoutSettingView", param), ResourceStrings.LayoutSaveAsDialog_Title_Text);

        }
        else if (action.Equals("PrintPreview"))
        {
            // Forwarding through the virtual ExecuteActivityCommand means an override in a derived
            // view model also applies when these actions arrive from the layout command.
            ExecuteActivityCommand(action);
        }
        else if (action.Equals("ExportToExcelPortfolio"))
        {
            ExecuteActivityCommand(action);
        }
        else if(action.Equals("PageSetup"))
        {
            ExecuteActivityCommand(action);
        }
    }

    /// <summary>
    /// A null or empty parameter disables ActivityCommand, so a button bound without a
    /// CommandParameter stays inactive.
    /// </summary>
    private bool CanExecuteActivityCommand(string action)
    {
      if(!string.IsNullOrEmpty(action))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Matches the action with case-sensitive string equality, one branch per action. Unmatched
    /// strings do nothing, and "Load" returns at once. A branch either opens a dialog by view name
    /// or publishes an event whose payload identifies the request.
    /// </summary>
    protected virtual void ExecuteActivityCommand(string action)
    {
      if(action.Equals("Load"))
      {
        return;
      }
      else if (action.Equals("PrintPortforlio"))
      {
        // The payload is always "Print", not the action name.
        _eventAggregator.GetEvent<ActivitiesPrintGanttEvent>().Publish("Print");
      }
      
      else if(action.Equals("PrintPreview"))
      {       
        // As with the layout dialog, the view name and the query string are concatenated, e.g.
        // "PrintPreviewView?TimeScaleUnitViewType=ActivityView".
        NavigationParameters param = new NavigationParameters();
        param.Add("TimeScaleUnitViewType", "ActivityView");        
        DialogService.ShowModalDialog(string.Format("{0}{1}", "PrintPreviewView", param), ResourceStrings.ActivitiesPrintPreview_DialogTitle_Text);
      }
      else if (action.Equals("PageSetup"))
      {         
        NavigationParameters param = new NavigationParameters();
        param.Add("TimeScaleUnitViewType", "ActivityView");
        DialogService.ShowModalDialog(string.Format("{0}{1}", "PageSetUpView", param), ResourceStrings.PageSetup_DialogTitle_Text);
      }
      else if (action.Equals("ExportToExcelPortfolio"))
      {       
        // The portfolio export is translated to the payload "ExportList", whereas the plan export
        // below publishes its action name unchanged. Subscribers tell the two apart by payload.
        _eventAggregator.GetEvent<ActivitiesExportEvent>().Publish("ExportList");
      }
      else if (action.Equals("ExportToExcelPlanPortfolio"))
      {        
        _eventAggregator.GetEvent<ActivitiesExportEvent>().Publish(action);
      }
      else if (action.Equals("GroupBySetting"))
      {
        DialogService.ShowModalDialog(string.Format("{0}", "GroupBySettingView"), ResourceStrings.GroupBySetting_DialogTitle_Text);
      }
      else if (action.Equals("GanttChartColumnSetting"))
      {    
        DialogService.ShowModalDialog(string.Format("{0}", "ActivityGanttColumnSettingView"), ResourceStrings.GanttChartColumnSetting_DialogTitle_Text);
      }
      else if (action.Equals("PredecessorColumnSetting"))
      {
        // This dialog takes its mode from the static ViewParameters lookup, not from navigation
        // parameters. The lookup is cleared first so only the current Predecessor or Successor
        // entry is present when the dialog opens.
        ViewParameters.parametersLookup.Clear();
        ViewParameters.parametersLookup.Add("PredecessorSuccessor", PredecessorSuccessorTypes.Predecessor);
        DialogService.ShowModalDialog(string.Format("{0}", "PredecessorSuccessorColumnView"), ResourceStrings.PredecessorColumnView_DialogTitle_Text);
      }
      else if (action.Equals("SuccessorColumnSetting"))
      {
        ViewParameters.parametersLookup.Clear();
        ViewParameters.parametersLookup.Add("PredecessorSuccessor", PredecessorSuccessorTypes.Successor);
        DialogService.ShowModalDialog(string.Format("{0}", "PredecessorSuccessorColumnView"), ResourceStrings.SuccessorColumnView_DialogTitle_Text);
      }

      else if (action.Equals("ResourcesColumnSetting"))
      {
        ViewParameters.parametersLookup.Clear();
        // The resources dialog uses the key "Resources" rather than "PredecessorSuccessor", but
        // the same PredecessorSuccessorTypes enum.
        ViewParameters.parametersLookup.Add("Resources", PredecessorSuccessorTypes.Resources);
        DialogService.ShowModalDialog(string.Format("{0}", "ResourcesColumnView"), ResourceStrings.ResourceColumnView_DialogTitle_Text);
      }

      else if (action.Equals("TimescaleUnit"))
      {
        //For Setting Timescale unit
        NavigationParameters param = new NavigationParameters();
        param.Add("TimeScaleUnitViewType", "ActivityView");
        
        // The three timescale lookups are fetched from the projects service before the dialog
        // opens. They are then stored under fixed keys in the static UnitTypeViewParameters, which
        // is cleared first so no entries from an earlier opening remain.
        Dictionary<string, string> getColumnText = GetUnitTypeSetting();
        Dictionary<string, string> getDisplayFrom = GetUnitTypeDisplayFormat();
        Dictionary<string, string> getDateFormat = GetDateFormat();

        UnitTypeViewParameters.parametersLookup.Clear();

        UnitTypeViewParameters.parametersLookup.Add("UnitTypeViewParameterkey", getColumnText);
        UnitTypeViewParameters.parametersLookup.Add("TimeScaleDisplayFormatKey", getDisplayFrom);
        UnitTypeViewParameters.parametersLookup.Add("DateFormatKey", getDateFormat);

        DialogService.ShowModalDialog(string.Format("{0}{1}", "GanttTimescaleUnitTypeSetting", param), ResourceStrings.TimescaleUnitSetting_DialogTitle_Text);
      }
      //For Setting LayOut Outline
      else if (action.Equals("OutLine"))
      {
        DialogService.ShowModalDialog(string.Format("{0}", "OutLineView"), ResourceStrings.OutLine_DialogTitle_Text);
      }
      else if (action.Equals("ExportLayout"))
      {
        DialogService.ShowModalDialog(string.Format("{0}", "ExportLayout"), ResourceStrings.ActivityExportLayout_Dialog_TitleText);
      }
      else if (action.Equals("ImportLayout"))
      {
        // Import is handled by a new ImportLayout instance on each request rather than through the
        // dialog service.
        var importLayout = new ImportLayout(_logger, _eventAggregator);       
        importLayout.Import();
      }      
      else if (action.Equals("UDFUpdateNote"))
      {
        _eventAggregator.GetEvent<ActivityUDFEvent>().Publish(action);
      }
      else if (action.Equals("WBS") || action.Equals("RELATIONSHIPS") || action.Equals("RESOURCES"))
      {
        // Shows or hides the relations pane under the Gantt.
        _eventAggregator.GetEvent<ActivityTabSelectedEvent>().Publish(action);
      }
    }
  

    /// <summary>
    /// Empty hook; derived view models override it.
    /// </summary>
    protected virtual void ExecuteMessageCommand(string action)
    {

    }

    /// <summary>
    /// "New" is always allowed. Other actions depend on HasValidMessage, which returns true here,
    /// so every non-"New" action is enabled unless a derived class overrides it.
    /// </summary>
    protected virtual bool CanExecuteMessageCommand(string action)
    {
      if (!string.IsNullOrEmpty(action) && action.Equals("New"))
        return true;

      return HasValidMessage();
    }

        protected virtual void DeleteMessage()
        {
        }

        protected virtual void MarkMessageAsRead()
        {
        }

        protected virtual void ChangeMessageCategory(string categoryName)
        {
        }

        protected virtual void ChangeMessageFollowUp()
        {
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }

        /// <summary>
        /// Returns empty parameters and ignores messageMode.
        /// </summary>
        protected virtual NavigationParameters CreateMessageParameter(string messageMode)
        {
            NavigationParameters parameters = new NavigationParameters();

            return parameters;
        }

        protected virtual bool HasValidMessage()
        {
            return true;
        }

        protected virtual void OnMessageChanged()
        {
        }

        /// <summary>
        /// Only ActivityCommand is re-queried; the layout command's predicate is constant in this
        /// class.
        /// </summary>
        protected virtual void RaiseCanExecuteEvents()
        {
            this.ActivityCommand.RaiseCanExecuteChanged();
        }

        #region Get Timescale Unittype Setting

        /// <summary>
        /// Get Unit type 
        /// </summary>
        public Dictionary<string, string> GetUnitTypeSetting()
        {
            // This getter and the next three call the same service method with a different Types
            // value and return the resulting key/value text map unchanged.
            Dictionary<string, string> columnText = _projectsService.GetGanttChartColumns(Types.ActivityUnitType);

            return columnText;
        }


        /// <summary>
        /// Get Time scale Display Format
        /// </summary>
        public Dictionary<string, string> GetUnitTypeDisplayFormat()
        {
            Dictionary<string, string> columnText = _projectsService.GetGanttChartColumns(Types.ActivityUnitDisplayFormat);

            return columnText;
        }

        public Dictionary<string, string> GetDateFormat()
        {
            Dictionary<string, string> columnText = _projectsService.GetGanttChartColumns(Types.ActivityDateFormat);

            return columnText;
        }
        #endregion

        public Dictionary<string, string> GetGroupByModel()
        {
            Dictionary<string, string> columnText = _projectsService.GetGanttChartColumns(Types.ActivityGroupBy);

            return columnText;
        }
    }
}
