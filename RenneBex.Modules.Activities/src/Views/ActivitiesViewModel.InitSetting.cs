using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Events;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Microsoft.Practices.Unity;
using Prism.Logging;
using Prism.Regions;
using RenneBex.Business;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using System.Threading.Tasks;
using System.Xaml;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        #region Constructor…
#if OTHER_VERSION // called nowhere; needs IProjectsService members that are missing (GanttChartSettingData, GridDataSetting, GetTableColumns, *OrderIndex, *ColumnFilter)
        /// <summary>
        /// Loads the saved Gantt chart and grid layout settings off the UI thread, then applies
        /// them on the UI thread. Being async void, callers cannot await it, so every failure has
        /// to be caught and logged here.
        /// </summary>
        public async void InitSetting()
        {
            try
            {
                // The busy flag is cleared on both the success path and the catch path, so it is
                // never left set after a failure.
                StateManager.IsBusy = true;  
                
                // Every holder starts non-null because the lambda below assigns them. If the
                // service calls fail, the catch path runs and these defaults are never published.
                Dictionary<string, string> timeScaleTimeUnitDict = new Dictionary<string, string>();
                Dictionary<string, string> unitDisplayFormateDict = new Dictionary<string, string>();
                Dictionary<string, string> dateFormateDict = new Dictionary<string, string>();

                GroupByModel groupBySetting = new GroupByModel();
                Dictionary<string, string> activityColVisibilityDict = new Dictionary<string, string>();
                Dictionary<string, string> predecessorColVisibilityDict = new Dictionary<string, string>();
                Dictionary<string, string> successorColVisibilityDict = new Dictionary<string, string>();
                Dictionary<string, string> resourcesColVisibilityDict = new Dictionary<string, string>();
                List<string> activityOrderIndex = new List<string>();
                List<string> predecessorOrderIndex = new List<string>();
                List<string> successorOrderIndex = new List<string>();
                List<string> resourcesOrderIndex = new List<string>();
                Dictionary<string, string> activitySelectedColumns = new Dictionary<string, string>();
                Dictionary<string, string> predecessorSelectedColumns = new Dictionary<string, string>();
                Dictionary<string, string> successorSelectedColumns = new Dictionary<string, string>();
                Dictionary<string, string> resourcesSelectedColumns = new Dictionary<string, string>();

                Dictionary<string, Dictionary<string, List<string>>> filterobj = new Dictionary<string, Dictionary<string, List<string>>>();
                // All service reads run on a thread-pool thread. No UI objects or events are
                // touched until the continuation below.
                await Task.Run(() =>
                {
                    // Get Gantt Chart Setting Details
                    timeScaleTimeUnitDict = this._projectsService.GanttChartSettingData("ActivityTimeScaleTimeUnitType");
                    unitDisplayFormateDict = this._projectsService.GanttChartSettingData("ActivityTimeScaleDisplayFormat");
                    dateFormateDict = this._projectsService.GanttChartSettingData("ActivityDateFormat");

                    //Get Grid Setting Details
                    groupBySetting = _projectsService.GridDataSetting();
                    activityColVisibilityDict = _projectsService.GetTableColumns(Types.Activity);
                    predecessorColVisibilityDict = _projectsService.GetTableColumns(Types.Predecessor);
                    successorColVisibilityDict = _projectsService.GetTableColumns(Types.Successor);
                    resourcesColVisibilityDict = _projectsService.GetTableColumns(Types.Resources);
                    activityOrderIndex = _projectsService.ActivityOrderIndex;
                    predecessorOrderIndex = _projectsService.PredecessorOrderIndex;
                    successorOrderIndex = _projectsService.SuccessorOrderIndex;
                    resourcesOrderIndex = _projectsService.ResourcesOrderIndex;
                    activitySelectedColumns = _projectsService.ActivityColumnFilter();
                    predecessorSelectedColumns = _projectsService.PredecessorColumnFilter();
                    successorSelectedColumns = _projectsService.SuccessorColumnFilter();
                    resourcesSelectedColumns = _projectsService.ResourcesColumnFilter();
                });
                // The continuation runs on the captured UI synchronization context because the
                // publishes and column changes affect WPF controls. The 50 ms delay comes first,
                // then the continuation.
                Task t = Task.Delay(50).ContinueWith(delegate
                {
                    // A "WBS" group type gets its own event carrying only the type name. Any other
                    // type publishes the group-by columns instead.
                    if (groupBySetting != null)
                    {
                        if (groupBySetting.GroupByType == "WBS")
                        {
                            _eventAggregator.GetEvent<GroupByWBSEvent>().Publish(groupBySetting.GroupByType);
                        }
                        else
                        {
                            _eventAggregator.GetEvent<GroupByEvent>().Publish(groupBySetting.GroupByColumns);
                        }
                    }
                    // The column order is applied to each of the four grids separately. Each call
                    // uses that grid's saved order, visibility and selected-column data.
                    SetLayoutGridColumnOrder(Types.Activity, activityOrderIndex, activityColVisibilityDict, activitySelectedColumns);
                    SetLayoutGridColumnOrder(Types.Predecessor, predecessorOrderIndex, predecessorColVisibilityDict, predecessorSelectedColumns);
                    SetLayoutGridColumnOrder(Types.Successor, successorOrderIndex, successorColVisibilityDict, successorSelectedColumns);
                    SetLayoutGridColumnOrder(Types.Resources, resourcesOrderIndex, resourcesColVisibilityDict, resourcesSelectedColumns);

                    // Publish Activity time scale time unit
                    _eventAggregator.GetEvent<ActivityTimeScaleTimeUnitTypeEvent>().Publish(timeScaleTimeUnitDict);

                    // Publish Activity time scale display format
                    _eventAggregator.GetEvent<ActivityTimeScaleDisplayFormatEvent>().Publish(unitDisplayFormateDict);

                    // Publish Activity Date format
                    _eventAggregator.GetEvent<ActivityDateFormatEvent>().Publish(dateFormateDict);

                    // With no group-by setting, an empty filter dictionary is published so
                    // subscribers clear any column filters.
                    if (groupBySetting == null)
                    {
                        _eventAggregator.GetEvent<ClearColumnFilter>().Publish(filterobj);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // Awaiting the continuation means the busy flag clears only after the settings
                // have been applied. An exception thrown inside the continuation also surfaces
                // here and reaches the catch block.
                await t;
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
#endif
        #endregion

    }
    }
