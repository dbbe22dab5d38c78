using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Infragistics.Windows.Reporting;
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Menus;
using Column = Infragistics.Controls.Grids.Column;
using Task = System.Threading.Tasks.Task;
using DataGrid = System.Windows.Controls.DataGrid;
using Utilities = Infragistics.Windows.Utilities;

namespace RenneBex.Modules.Activities.Views
{
	/// <summary>
	/// Interaction logic for ActivitiesView.xaml
	/// </summary>
	[RibbonTab(typeof(HomeTab))]
	public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
	{
		public IEventAggregator _eventAggregator;
		public ILoggerFacade _logger;
		FieldLayout _masterFieldLayout = null;
		private bool IsActivityActiveCellChanged = false;
		private readonly SynchronizationContext synchronizationContext;
		private XamReportPreview XamReportPreviewViewReport;
		PageSetUpModel pageSetUpModel;
		private Dictionary<string, string> predeseccorColumnsVisibilityList;
		private Dictionary<string, string> successorColumnsVisibilityList;
		public bool Isweek = false;
		private Visibility Visible
		{
			get;
			set;
		}
		DateTime previousTime = DateTime.Now;
		public ActivitiesView(ActivitiesViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
			: base(viewModel, eventAggregator)
		{
			InitializeComponent();
			// Captured in the constructor, which runs on the UI thread, so this is the UI context.
			this.synchronizationContext = SynchronizationContext.Current;
			_logger = logger;
			_dockManager.ToolWindowLoaded += _dockManager_ToolWindowLoaded;
			_eventAggregator = eventAggregator;
			_eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Subscribe(SetGanttChartColumnVisibility);
			// The saved column setting is applied right after subscribing, so the Gantt starts in
			// the stored state without waiting for an event.
			SetGanttChartColumnVisibility(viewModel.GetColumnFromSetting());
			_eventAggregator.GetEvent<ActivityTabSelectedEvent>().Subscribe(ShowHideRelationships);
			_eventAggregator.GetEvent<ClearActivityGanttDataEvent>().Subscribe(ClearActivityGanttData);

			// Button Jump secssor and predecesoer in relation
			PredecessorsJump_button.IsEnabled = false;
			SuccessorsJump_button.IsEnabled = false;
			eventAggregator.GetEvent<PredecessorColumnVisibilityEvent>().Subscribe(ApplyPredecessorColumnsVisibility);
			eventAggregator.GetEvent<SuccessorColumnVisibilityEvent>().Subscribe(ApplySuccessorColumnsVisibility);
			eventAggregator.GetEvent<ResourcesColumnVisibilityEvent>().Subscribe(ApplyResourceColumnsVisibility);
			_eventAggregator.GetEvent<GoToTimeScaleEvent>().Subscribe(GoToXamganttTaskTimeScaleStart);
			_eventAggregator.GetEvent<ActivityTimeScaleTimeUnitTypeEvent>().Subscribe(SetTimescaleBandUnits);
			_eventAggregator.GetEvent<ActivityTimeScaleDisplayFormatEvent>().Subscribe(ChangeTimescaleBandDisplayFormat);
			_eventAggregator.GetEvent<ActivityDateFormatEvent>().Subscribe(ChangeGanttDateFormat);
			_eventAggregator.GetEvent<GroupByEvent>().Subscribe(GroupByFunction);
			_eventAggregator.GetEvent<GroupByDeleteEvent>().Subscribe(ActivitiesView_SetGroupByDataSet);
			_eventAggregator.GetEvent<GroupByApplyEvent>().Subscribe(ApplyGroupByColumn);
			_eventAggregator.GetEvent<GroupByWBSEvent>().Subscribe(ClearActivitesGridAsync);
			_eventAggregator.GetEvent<GroupByDefaultEvent>().Subscribe(DefaultGroupBy);
			_eventAggregator.GetEvent<ActivitiesPrintGanttEvent>().Subscribe(PrintActivitiesGantt);
			_eventAggregator.GetEvent<ActivitiesExportEvent>().Subscribe(ExportActivitiesExcel);
			_eventAggregator.GetEvent<ActivitiesPrintPreviewGanttEvent>().Subscribe(PrintPreviewActivitiesGantt);
			_eventAggregator.GetEvent<OutlineEvent>().Subscribe(ExpandLevel);
			_eventAggregator.GetEvent<ActivityFilterSettingEvent>().Subscribe(ActivityGanttChartDataGrid_FilteringCellValueEvaluationCompleted);
			_eventAggregator.GetEvent<ActivityFilterIconSetEvent>().Subscribe(SetActivityFilterIcon);
			// The display format setting is applied before the bar-visibility subscriptions.
			SetGanttDisplayFormatSetting();
			_eventAggregator.GetEvent<SetActivityBarVisibility>().Subscribe(SetBarVisibilityForGantt);
			_eventAggregator.GetEvent<GetActivityGridForFilterEvent>().Subscribe(CheckFilteredOptions);
			_eventAggregator.GetEvent<ResetActivityBarVisibilityEvent>().Subscribe(ResetActivityBarVisibilityForGantt);
			_eventAggregator.GetEvent<ActivityGetGanttTableStateEvent>().Subscribe(GetActivityAndGanttState);
			_eventAggregator.GetEvent<SetBarVisibility>().Subscribe(SetBarVisibilityActivity);
			_eventAggregator.GetEvent<SetGanttVisibility>().Subscribe(SetGanttVisibilityActivity);
			_eventAggregator.GetEvent<SetFilterParametres>().Subscribe(FilterGanttDataList);
			_eventAggregator.GetEvent<ClearColumnFilter>().Subscribe(ReloadTaskCollection);
		}

		async private void ClearFilterCollection(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
		{
			// Waits 200 ms off the UI thread, then resumes on the captured UI context, so the
			// three grids are cleared after other handlers of the same event have run.
			await Task.Run(() => Thread.Sleep(200));
			DataGridPredecessors.DataSource = null;
			DataGridSuccessors.DataSource = null;
			DataGridResources.DataSource = null;
		}

		/// <summary>
		/// Method to get the Current Project based on the condition.
		/// </summary>
		/// <param name="viewModel"></param>
		/// <returns></returns>
		private Project GetCurrentProject(ActivitiesViewModel viewModel)
		{

			// An empty root means the current filter matched nothing. In that case the unfiltered
			// project is returned so callers still have tasks to work with.
			if (viewModel.Project.RootTask.Tasks.Count == 0)
			{
				return viewModel.ProjectBeforeFilter;
			}
			else
			{
				return viewModel.Project;
			}
		}

		/// <summary>
		/// Method to create Gantt Column with all leaf collection.
		/// </summary>
		/// <param name="tasks"></param>
		/// <param name="viewModel"></param>
		private void CreateTaskCollectionAfterFilter(IList<ProjectTask> tasks, ActivitiesViewModel viewModel)
		{
			foreach (ProjectTask eachTask in tasks)
			{
				// A task with a null or empty Tasks list counts as a leaf. Leaves are appended
				// depth-first in tree order, so the list keeps the Gantt's top-to-bottom order.
				if (eachTask.Tasks == null || eachTask.Tasks.Count == 0)
				{
					viewModel.filteredExportExcelLeafCollection.Add(eachTask);
				}
				else
				{
					CreateTaskCollectionAfterFilter(eachTask.Tasks, viewModel);
				}
			}
		}

		/// <summary>
		/// Generated Leaf Collection.
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		async private Task<Dictionary<int, ProjectTask>> GenerateLeafCollection(List<ProjectTask> grid)
		{
			// The 2-second sleep runs on a pool thread. The copy itself runs after the await on
			// the caller's context, which is the UI thread when called from an event handler.
			await Task.Run(() => System.Threading.Thread.Sleep(2000));
			return CreateLeafCollection(grid);
		}

		/// <summary>
		/// Method to create leaf collection from orginal Gantt collection.
		/// </summary>
		/// <param name="taskCollection"></param>
		/// <returns></returns>
		private Dictionary<int, ProjectTask> CreateLeafCollection(List<ProjectTask> taskCollection)
		{
			var taskDict = new Dictionary<int, ProjectTask>();
			foreach (ProjectTask task in taskCollection)
			{
				// Each entry is a fresh ProjectTask with copied properties. Building the filtered
				// tree therefore never re-parents the tasks of the displayed project.
				var duplicateInstance = new ProjectTask();
				MapProjectTaskProperties(task, duplicateInstance);
				// Dictionary.Add throws on a repeated Id, so the input must hold each task Id
				// once.
				taskDict.Add(task.Id, duplicateInstance);
			}
			return taskDict;
		}

		/// <summary>
		/// Method to Generated Filter Tree.
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="newProject"></param>
		/// <param name="currentProject"></param>
		/// <param name="leafCollection"></param>
		/// <returns></returns>
		async private Task<Dictionary<int, ProjectTask>> GenerateTree(List<ProjectTask> grid, Project newProject, Project currentProject, Dictionary<int, ProjectTask> leafCollection)
		{
			// Same pattern as GenerateLeafCollection: the delay runs off-thread and the tree is
			// built back on the calling context.
			await Task.Run(() => System.Threading.Thread.Sleep(2000));
			return CreateFilteredGantt(grid, newProject, currentProject, leafCollection);
		}

		/// <summary>
		/// Method to created filtered Gantt.
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="newProject"></param>
		/// <param name="currentProject"></param>
		/// <param name="leafCollection"></param>
		/// <returns></returns>
		private Dictionary<int, ProjectTask> CreateFilteredGantt(List<ProjectTask> grid, Project newProject, Project currentProject, Dictionary<int, ProjectTask> leafCollection)
		{
			Dictionary<int, ProjectTask> taskDict = new Dictionary<int, ProjectTask>();
			foreach (ProjectTask eachTask in grid)
			{
				// Only leaves start an upward walk; ancestors are pulled in through
				// GetXamParentTask. This reads Tasks.Count directly, so every task in the list
				// needs a non-null Tasks collection.
				if (eachTask.Tasks.Count == 0)
				{
					// taskDict is shared across all leaves, so a parent common to several leaves
					// is created once and collects all of them.
					GetXamParentTask(eachTask, newProject, currentProject, taskDict, leafCollection);
				}
			}
			return taskDict;
		}



#if OTHER_VERSION // other version (FilterRelation, GridSource, Filter, EnumerationList exist nowhere); SetFilterParametres goes to FilterGanttDataList
		/// <summary>
		/// Method to apply the filter values of a relationship grid.
		/// </summary>
		/// <param name="filterParams"></param>
		async private void SetFilterValueCollection(KeyValuePair<string, List<string>> filterParams)
		{
			await Task.Delay(100);

			Dictionary<string, string> resourceAssignmentValues = null;
			List<string> predeccessorValues = null;
			List<string> successorValues = null;
			List<string> activityValues = null;
			ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
			// Only one of the three key branches matches a given key. The filter-icon and resource
			// refresh at the end run for every key.
			if (filterParams.Key.ToString() == FilterGridValues.RESOURCEASSIGNMENTS)
			{
				resourceAssignmentValues = new Dictionary<string, string>();
				for (int i = 0; i < ((List<string>)filterParams.Value).Count; i++)
				{
					// The grid-name tokens can arrive mixed into the value list and are removed
					// here. Only real filter values are kept, each with a dummy "1" value. A
					// repeated value would make Dictionary.Add throw.
					if (((List<string>)filterParams.Value)[i] != "RESOURCEASSIGNMENTS" && ((List<string>)filterParams.Value)[i] != "PREDECESSORS" && ((List<string>)filterParams.Value)[i] != "SUCCESSORS" && ((List<string>)filterParams.Value)[i] != "ACTIVITYTABLEGRID")
					{
						resourceAssignmentValues.Add(((List<string>)filterParams.Value)[i], "1");
					}
				}


				// GridSource is reset before the relation filters run, so results from a previous
				// filter do not carry over.
				viewModel.GridSource = new List<ProjectTask>();



				if (DataGridPredecessors.DataSource == null)
				{
					// "ClearAll" is sent when the other grid has no data. The view model then
					// receives a marker instead of an empty list of values.
					predeccessorValues = new List<string> { "ClearAll" };
				}
				else
				{
					predeccessorValues = new List<string>();
					List<ProjectTask> dataSource = new List<ProjectTask>();
					// DataSource is enumerated as untyped items. Anything that is not a
					// ProjectTask becomes a null entry.
					foreach (var item in DataGridPredecessors.DataSource as IEnumerable)
					{
						dataSource.Add(item as ProjectTask);
					}
					viewModel.FilterRelation(GridData.PREDECESSORS, dataSource, predeccessorValues);
				}
				if (DataGridSuccessors.DataSource == null)
				{
					successorValues = new List<string> { "ClearAll" };
				}
				else
				{
					successorValues = new List<string>();
					List<ProjectTask> dataSourceSuccessor = new List<ProjectTask>();
					foreach (var item in DataGridSuccessors.DataSource as IEnumerable)
					{
						dataSourceSuccessor.Add(item as ProjectTask);
					}

					viewModel.FilterRelation(GridData.SUCCESSORS, dataSourceSuccessor, successorValues);
				}

				// Runs last, after both other relation value lists have been filled from their
				// grids.
				viewModel.FilterRelation(GridData.RESOURCEASSIGNMENTS, predeccessorValues, successorValues, filterParams.Key.ToString(), filterParams.Value);

			}
			if (filterParams.Key.ToString() == RenneBex.Infrastructure.Constants.EnumerationList.FilterGridValues.PREDECESSORS)
			{
				predeccessorValues = new List<string>();
				for (int i = 0; i < ((List<string>)filterParams.Value).Count; i++)
				{
					if (((List<string>)filterParams.Value)[i] != "RESOURCEASSIGNMENTS" && ((List<string>)filterParams.Value)[i] != "PREDECESSORS" && ((List<string>)filterParams.Value)[i] != "SUCCESSORS" && ((List<string>)filterParams.Value)[i] != "ACTIVITYTABLEGRID")
					{
						predeccessorValues.Add(((List<string>)filterParams.Value)[i]);
					}
				}


				viewModel.GridSource = new List<ProjectTask>();

				if (DataGridResources.DataSource == null)
				{
					activityValues = new List<string> { "ClearAll" };
				}
				else
				{
					activityValues = new List<string>();
					List<ProjectTask> dataSourceAssignment = new List<ProjectTask>();
					foreach (var item in DataGridResources.DataSource as IEnumerable)
					{
						dataSourceAssignment.Add(item as ProjectTask);
					}
					viewModel.FilterRelation(GridData.RESOURCEASSIGNMENTS, dataSourceAssignment, activityValues);
				}
				if (DataGridSuccessors.DataSource == null)
				{
					successorValues = new List<string> { "ClearAll" };
				}
				else
				{
					successorValues = new List<string>();
					List<ProjectTask> dataSourceSuccessor = new List<ProjectTask>();
					foreach (var item in DataGridSuccessors.DataSource as IEnumerable)
					{
						dataSourceSuccessor.Add(item as ProjectTask);
					}
					viewModel.FilterRelation(GridData.SUCCESSORS, dataSourceSuccessor, successorValues);
				}
				viewModel.FilterRelation(GridData.PREDECESSORS, predeccessorValues, successorValues, filterParams.Key.ToString(), filterParams.Value);
			}
			else if (filterParams.Key.ToString() == RenneBex.Infrastructure.Constants.EnumerationList.FilterGridValues.SUCCESSORS)
			{

				successorValues = new List<string>();
				for (int i = 0; i < ((List<string>)filterParams.Value).Count; i++)
				{
					if (((List<string>)filterParams.Value)[i] != "RESOURCEASSIGNMENTS" && ((List<string>)filterParams.Value)[i] != "PREDECESSORS" && ((List<string>)filterParams.Value)[i] != "SUCCESSORS" && ((List<string>)filterParams.Value)[i] != "ACTIVITYTABLEGRID")
					{
						successorValues.Add(((List<string>)filterParams.Value)[i]);
					}
				}


				viewModel.GridSource = new List<ProjectTask>();

				if (DataGridResources.DataSource == null)
				{
					activityValues = new List<string> { "ClearAll" };
				}
				else
				{
					activityValues = new List<string>();
					List<ProjectTask> dataSourceAssignment = new List<ProjectTask>();
					foreach (var item in DataGridResources.DataSource as IEnumerable)
					{
						dataSourceAssignment.Add(item as ProjectTask);
					}
					viewModel.FilterRelation(GridData.RESOURCEASSIGNMENTS, dataSourceAssignment, activityValues);
				}
				if (DataGridPredecessors.DataSource == null)
				{
					predeccessorValues = new List<string> { "ClearAll" };
				}
				else
				{
					predeccessorValues = new List<string>();
					List<ProjectTask> dataSourcePredcesoor = new List<ProjectTask>();

					foreach (var item in DataGridPredecessors.DataSource as IEnumerable)
					{
						dataSourcePredcesoor.Add(item as ProjectTask);
					}
					viewModel.FilterRelation(GridData.PREDECESSORS, dataSourcePredcesoor, predeccessorValues);
				}
				viewModel.FilterRelation(GridData.SUCCESSORS, predeccessorValues, successorValues, filterParams.Key.ToString(), filterParams.Value);
			}

			// Filtering options are reapplied to the unfiltered Gantt's table after each
			// relationship filter.
			SetFilterIconVisibilityForOrginalGantt();
			var dataGridResource = new DataGrid();
			viewModel.Filter(GridData.RESOURCEASSIGNMENTS, dataGridResource);


		}
#endif

		/// <summary>
		/// Method to set Filter Icon Visiblity for Xamgantt.
		/// </summary>
		private void SetFilterIconVisibilityForOrginalGantt()
		{
			ProjectTableGrid projectTableGrid = Utilities.GetDescendantFromType(GanttBeforeFilter, typeof(ProjectTableGrid), false) as ProjectTableGrid;
			if (projectTableGrid != null)
			{
				projectTableGrid.FilteringSettings.AllowFiltering = Infragistics.Controls.Grids.FilterUIType.FilterMenu;
				projectTableGrid.FilteringSettings.FilterMenuCustomFilteringButtonVisibility = System.Windows.Visibility.Hidden;
				foreach (var eachColumn in projectTableGrid.Columns)
				{
					// Columns are matched by type name as a string. Renaming those column types
					// silently makes them filterable again.
					if (eachColumn.GetType().Name == "ManualDateTimeColumn" || eachColumn.GetType().Name == "PercentColumn" || eachColumn.GetType().Name == "ManualProjectDurationColumn")
					{
						((Column)eachColumn).IsFilterable = false;
					}
				}
			}
		}

		/// <summary>
		/// Method to get Xam Task in Tree hierarcy.
		/// </summary>
		/// <param name="eachTask"></param>
		/// <param name="newProject"></param>
		/// <param name="project"></param>
		/// <param name="taskDict"></param>
		/// <param name="leafTasksDict"></param>
		/// <returns></returns>
		public ProjectTask GetXamParentTask(ProjectTask eachTask, Project newProject, Project project, Dictionary<int, ProjectTask> taskDict, Dictionary<int, ProjectTask> leafTasksDict)
		{
			// This lookup keeps the result a tree rather than duplicating branches. Example:
			// leaves C and D under B under A under the root. The walk from C adds A to the new
			// root, B under A and C under B. The walk from D then finds B here and only adds D.
			if (taskDict.ContainsKey(eachTask.Id))
			{
				return taskDict[eachTask.Id];
			}
			else
			{
				// Recursion stops at children of the source project's root, and those are attached
				// to newProject's root. Each task must have a non-null Parent chain that ends at
				// project.RootTask.
				if (eachTask.Parent.Id != project.RootTask.Id)
				{
					ProjectTask parent = GetXamParentTask(eachTask.Parent, newProject, project, taskDict, leafTasksDict);
					// Checked again because the recursive call may already have added this task's
					// Id.
					if (!taskDict.ContainsKey(eachTask.Id))
					{
						ProjectTask parentAltTask = new ProjectTask();
						if (leafTasksDict.ContainsKey(eachTask.Id))
						{
							// A prepared leaf copy is reused, so the copies from
							// CreateLeafCollection become the nodes of the filtered tree.
							parentAltTask = leafTasksDict[eachTask.Id];
						}
						else
						{
							MapProjectTaskProperties(eachTask, parentAltTask);
						}
						parent.Tasks.Add(parentAltTask);
						taskDict.Add(eachTask.Id, parentAltTask);
						return parentAltTask;
					}
					else
					{
						return taskDict[eachTask.Id];
					}
				}
				else
				{
					ProjectTask newTask = new ProjectTask();
					if (leafTasksDict.ContainsKey(eachTask.Id))
					{
						newTask = leafTasksDict[eachTask.Id];
					}
					else
					{
						MapProjectTaskProperties(eachTask, newTask);
					}
					newProject.RootTask.Tasks.Add(newTask);
					taskDict.Add(eachTask.Id, newTask);
					return newTask;
				}
			}
		}

		/// <summary>
		/// Method to set Gantt Visibility.
		/// </summary>
		/// <param name="IsVisible"></param>
		private void SetGanttVisibilityActivity(bool IsVisible)
		{
			// Hidden, rather than Collapsed, keeps the grid's layout space while it is not shown.
			if (IsVisible)
			{
				ActivityGanttChartDataGrid.Visibility = Visibility.Visible;
			}
			else
			{
				ActivityGanttChartDataGrid.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Method to set bar visibility for the given unique ids.
		/// </summary>
		/// <param name="uniqueIdList"></param>
		private void SetBarVisibilityActivity(List<string> uniqueIdList)
		{
			ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
			CheckActivityBarVisibility(uniqueIdList, viewModel.Project.RootTask);
		}

		/// <summary>
		/// Method to Check if UniqueId is available.
		/// </summary>
		/// <param name="uniqueIdList"></param>
		/// <param name="rootTask"></param>
		private void CheckActivityBarVisibility(List<string> uniqueIdList, ProjectTask rootTask)
		{
			// Ids are compared in their string form, and the node passed in, usually the root, is
			// tested too. Every node is set explicitly, so bars hidden by an earlier call are
			// shown again if their Id is now listed.
			if (!uniqueIdList.Contains(rootTask.Id.ToString()))
			{
				rootTask.IsBarHidden = true;
			}
			else
			{
				rootTask.IsBarHidden = false;
			}
			foreach (var task in rootTask.Tasks)
			{
				CheckActivityBarVisibility(uniqueIdList, task);
			}
		}

		#region Clear Filter And get Current State

		/// <summary>
		/// Method to Get State Of the project and Ganttview.
		/// </summary>
		/// <param name="printMgr"></param>
		private void GetActivityAndGanttState(PrintManager printMgr)
		{
			printMgr.GetVisibleColumnKeys(ActivityGanttChartDataGrid);

		}

		#endregion

		/// <summary>
		/// Method to reset bar visibility of gantt.
		/// </summary>
		/// <param name="obj"></param>
		private void ResetActivityBarVisibilityForGantt(string obj)
		{
			ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
			ResetBarVisibility(viewModel.Project.RootTask);
		}

		/// <summary>
		///  Method to  Reset BarVisibility
		/// </summary>
		/// <param name="rootTask"></param>
		private void ResetBarVisibility(ProjectTask rootTask)
		{
			rootTask.IsBarHidden = false;
			foreach (var task in rootTask.Tasks)
			{
				ResetBarVisibility(task);
			}
		}

		/// <summary>
		/// Method to Check FilteredOptions
		/// </summary>
		private async void CheckFilteredOptions(Dictionary<string, Dictionary<string, List<string>>> filterSetting)
		{
			// GetFilteredGrid is queued on the UI scheduler captured here, so it can touch
			// controls. The handler returns before that work finishes.
			await Task.Factory.StartNew(() => ReloadTaskCollection(filterSetting), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Method to Set BarVisibility
		/// </summary>
		/// <param name="dict"></param>
		private void SetBarVisibilityForGantt(Dictionary<int, ProjectTask> dict)
		{
			ActivitiesViewModel viewModel = this.DataContext as ActivitiesViewModel;
			CheckBarVisibility(dict, viewModel.Project.RootTask);
		}

		/// <summary>
		/// Method to Check UniqueId is available.
		/// </summary>
		/// <param name="dict"></param>
		/// <param name="rootTask"></param>
		private void CheckBarVisibility(Dictionary<int, ProjectTask> dict, ProjectTask rootTask)
		{
			// Same rule as CheckActivityBarVisibility, but keyed by the integer Id of the
			// filtered-tree dictionary.
			if (!dict.ContainsKey(rootTask.Id))
			{
				rootTask.IsBarHidden = true;
			}
			else
			{
				rootTask.IsBarHidden = false;
			}
			foreach (var task in rootTask.Tasks)
			{
				CheckBarVisibility(dict, task);
			}
		}

		/// <summary>
		/// Method to set Activity Filter Icon.
		/// </summary>
		/// <param name="obj"></param>
		async private void SetActivityFilterIcon(string obj)
		{
			// The 500 ms delay lets the filter result settle before the filter icon is updated.
			await Task.Delay(500);
			XamganttFilterSetting();
		}

		/// <summary>
		/// Method to Clear Activity Gantt Data.
		/// </summary>
		/// <param name="canClear"></param>
		private void ClearActivityGanttData(bool canClear)
		{
			// The canClear flag is not consulted; all three relationship grids are always cleared.
			DataGridSuccessors.DataSource = null;
			DataGridPredecessors.DataSource = null;
			DataGridResources.DataSource = null;
		}

		private void ActivitiesView_Loaded(object sender, RoutedEventArgs e)
		{
			double width = this.ActualWidth;
			// Splits the view width evenly between the two edge docks. Example: ActualWidth 1200
			// gives each dock 600. The split uses the width at load time only.
			rightEdgeDock.Width = leftEdgeDock.Width = width / 2;
		}

		void _dockManager_ToolWindowLoaded(object sender, PaneToolWindowEventArgs e)
		{
			PaneToolWindow toolWindow = e.Window;
			toolWindow.UseOSNonClientArea = false;
			// Both scroll viewers are looked up when a tool window loads. The grids must already
			// have their templates applied, because the cast result is used without a null check.
			ScrollViewer scrollviewer = Utilities.GetDescendantFromType(DataGridPredecessors, typeof(ScrollViewer), true) as ScrollViewer;
			scrollviewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
			ScrollViewer scrollviewer1 = Utilities.GetDescendantFromType(DataGridSuccessors, typeof(ScrollViewer), true) as ScrollViewer;
			scrollviewer1.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
		}

#if OTHER_VERSION // other version (ViewReportActivities, ViewModelActivity exist nowhere); called nowhere
		async private void pageSetUpGeneratePreview(PageSetUpModel pageSetUpModel)
		{
			//let the page setup UI load, then follow the below proccess. This operation take some time to execute.
			await Task.Delay(300);
			// The window is created maximized, so the Width and Height values apply only after it
			// is restored.
			ViewReportActivities.PreviewInAppWindow = new Window() { Width = 700, Height = 800, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowStyle = WindowStyle.ToolWindow, WindowState = WindowState.Maximized, ResizeMode = ResizeMode.CanMinimize, Title = "Print Preview" };
			ViewReportActivities.PreviewInAppWindow.Closing += PreviewInAppWindow_Closing1;
			ViewReportActivities.PreviewInAppWindow.Show();
			// The wait cursor is cleared again in the same synchronous block, so it does not stay
			// visible across the preview render.
			Mouse.OverrideCursor = Cursors.Wait;

			// The flag is set before the preview is redrawn, so the redraw sees the report as
			// generated.
			ViewModelActivity.HasReportPreviewGenerated = true;

			XamReportPreviewViewReport.InvalidateVisual();
			Mouse.OverrideCursor = null;
		}
#endif
	}
}
