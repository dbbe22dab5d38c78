/*
 * Backs the group-by settings dialog for the activity Gantt view. The constructor fills the grid
 * with 20 blank GroupByData rows and then loads the saved setting from the projects service into
 * those rows by position. FillGroupByGrid must therefore run before GetGroupByData. The Default
 * and Delete buttons only record their name in SelectedButton and prepare the grid. Ok and Apply
 * run ApplyGrouping, which branches on that recorded name and on SelectedRadiobutton, publishes
 * the matching grouping events, and then saves the resulting GroupByModel back through the
 * projects service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;

namespace RenneBex.Modules.Activities.Views
{
    public class GroupBySettingViewModel : ActivitiesViewModelBase
    {
        #region Fields

        protected IProjectReaderService _projectReader;

        /// <summary>
        /// Current group-by columns. They are loaded from the saved setting, trimmed by the Delete
        /// branch, replaced or cleared by the other branches of ApplyGrouping, and written back as
        /// GroupByColumns when the setting is saved.
        /// </summary>
        public List<GroupByColumnModel> _groupByModelList;
        /// <summary>
        /// Name of the last pressed dialog button as a GroupbyButtons string. ApplyGrouping reads
        /// this to pick its branch.
        /// </summary>
        public string _selectedButton;
        public string _selectedRadiobutton;
        public ObservableCollection<GroupByData> _groupByDataList;
        public List<GroupByData> _selectedDeleteRecord;

        #endregion

        #region Commands

        public DelegateCommand<RibbonLessDialog> GroupByOkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GroupByDeleteCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GroupByDefaultCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> GroupByApplyCommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// This property and the ones below raise a change notification only when a different
        /// reference is assigned. Mutating the list in place, as RemoveAll and Clear do, does not
        /// notify.
        /// </summary>
        public List<GroupByColumnModel> GroupByModelList
        {
            get
            {
                return _groupByModelList;
            }
            set
            {
                if (_groupByModelList != value)
                {
                    _groupByModelList = value;
                    OnPropertyChanged("GroupByModelList");
                }
            }
        }

        public string SelectedButton
        {
            get
            {
                return this._selectedButton;
            }

            set
            {
                if (this._selectedButton != value)
                {
                    this._selectedButton = value;
                    OnPropertyChanged("SelectedButton");
                }
            }
        }

        public string SelectedRadiobutton
        {
            get
            {
                return this._selectedRadiobutton;
            }

            set
            {
                if (this._selectedRadiobutton != value)
                {
                    this._selectedRadiobutton = value;
                    OnPropertyChanged("SelectedRadiobutton");
                }
            }
        }

        public ObservableCollection<GroupByData> GroupByDataList
        {
            get { return _groupByDataList; }
            set
            {
                if (_groupByDataList != value)
                {
                    _groupByDataList = value;
                    OnPropertyChanged("GroupByDataList");
                }
            }
        }

        public List<GroupByData> SelectedDeleteRecord
        {
            get { return this._selectedDeleteRecord; }
            set
            {
                if (_selectedDeleteRecord != value)
                {
                    _selectedDeleteRecord = value;
                    OnPropertyChanged("SelectedDeleteRecord");
                }
            }
        }

        /// <summary>
        /// Private copy of the dialog service passed to the constructor.
        /// </summary>
        private IDialogService _dialogService { get; set; }

        #endregion

        #region Constructor

        public GroupBySettingViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger,
         IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService)
         :
         base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            _dialogService = dialogService;
            _logger = logger;

            GroupByDeleteCommand = new DelegateCommand<RibbonLessDialog>(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            GroupByOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            GroupByApplyCommand = new DelegateCommand<RibbonLessDialog>(ExecuteApplyCommand, CanExecuteApplyCommand);
            GroupByDefaultCommand = new DelegateCommand<RibbonLessDialog>(ExecuteDefaultCommand, CanExecuteDefaultCommand);
            FillGroupByGrid();

            GetGroupByData();

            SelectedDeleteRecord = new List<GroupByData>();
        }

        #endregion

        #region Methods

        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        private bool CanExecuteDefaultCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Marks the Default button and resets the grid to blank rows. GroupByModelList is left
        /// untouched until Ok or Apply runs ApplyGrouping's Default branch.
        /// </summary>
        private void ExecuteDefaultCommand(RibbonLessDialog dialog)
        {
            SelectedButton = GroupbyButtons.Default.ToString();
            FillGroupByGrid();
        }

        private bool CanExecuteApplyCommand(RibbonLessDialog dialog)
        {

            return true;
        }

        /// <summary>
        /// ApplyGrouping is async void, so this method continues as soon as ApplyGrouping finishes
        /// or reaches its first await. SelectedButton is overwritten only after that point.
        /// ApplyGrouping has therefore already branched on the button pressed before Apply, for
        /// example Delete or Default.
        /// </summary>
        private void ExecuteApplyCommand(RibbonLessDialog dialog)
        {

            ApplyGrouping();
            dialog.Close();
            SelectedButton = GroupbyButtons.Apply.ToString();

        }
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {

            ApplyGrouping();
            dialog.Close();
            SelectedButton = GroupbyButtons.Ok.ToString();
        }

        /// <summary>
        /// Chooses one of three paths from SelectedButton. Delete removes the deleted rows'
        /// columns. Default resets the columns. Any other value applies the current columns or the
        /// radio choice. Every path that completes then stores and saves the setting.
        /// </summary>
        private async void ApplyGrouping()
        {
            // The global busy flag is cleared after the try/catch, so a logged exception still
            // clears it.
            RenneBex.Infrastructure.StateManager.IsBusy = true;

            try
            {
                if (SelectedButton == GroupbyButtons.Delete.ToString())
                {
                    // This local shadows the property for the whole Delete block. It keeps the
                    // list of rows to delete even after the property is reset below.
                    List<GroupByData> SelectedDeleteRecord = this.SelectedDeleteRecord;

                    foreach (var eachitem in SelectedDeleteRecord)
                    {
                        // One GroupByGridRecordEvent is published per row being deleted, before
                        // that row's columns are removed.
                        _eventAggregator.GetEvent<GroupByGridRecordEvent>().Publish(string.Empty);
                        //Remove the deleted grouping from the group by columns.
                        await Task.Run(() =>
                        {
                            // Rows with no group-by column chosen are skipped. For a row whose
                            // SelectedGroupBy is "X", every column whose GroupBy is "X" is
                            // removed, including duplicates.
                            if (!string.IsNullOrEmpty(eachitem.SelectedGroupBy) && GroupByModelList.Count > 0)
                            {
                                GroupByModelList.RemoveAll(item => item.GroupBy == eachitem.SelectedGroupBy);
                            }
                        });
                    }

                    // The property gets a fresh empty list, but the event below receives the local
                    // variable. Subscribers therefore get the rows that were just deleted.
                    this.SelectedDeleteRecord = new List<GroupByData>();

                    _eventAggregator.GetEvent<GroupByDeleteEvent>().Publish(SelectedDeleteRecord);
                }
                else if (this.SelectedButton == GroupbyButtons.Default.ToString())
                {
                    // The Default branch always empties the column list before deciding what to
                    // publish.
                    this.GroupByModelList = new List<GroupByColumnModel>();
                    // The string "Group By" selects plain column grouping. Any other radio value
                    // is published as-is on the WBS event.
                    if (this.SelectedRadiobutton == "Group By")
                    {
                        _eventAggregator.GetEvent<GroupByDefaultEvent>().Publish(string.Empty);
                    }
                    else
                    {
                        _eventAggregator.GetEvent<GroupByWBSEvent>().Publish(this.SelectedRadiobutton);
                        // The grid is rebuilt only on the non-"Group By" path. On the "Group By"
                        // path the grid keeps the blank rows already set by ExecuteDefaultCommand.
                        FillGroupByGrid();
                    }
                }
                else
                {
                    // Published before grouping in both cases below.
                    _eventAggregator.GetEvent<GroupByGridRecordEvent>().Publish(string.Empty);

                    var groupbyColums = this.GroupByModelList;
                    var selectedRadiobuttonValue = this.SelectedRadiobutton;

                    switch (selectedRadiobuttonValue)
                    {
                        case "Group By":
                            // The live list is published, not a copy.
                            _eventAggregator.GetEvent<GroupByEvent>().Publish(groupbyColums);
                            break;
                        default:
                            _eventAggregator.GetEvent<GroupByWBSEvent>().Publish(selectedRadiobuttonValue);
                            // In WBS mode the column list is emptied, so the setting saved below
                            // has no columns.
                            this.GroupByModelList.Clear();
                            FillGroupByGrid();
                            break;
                    }
                }


                // The setting stores whatever radio value and column list the chosen branch left
                // behind.
                _projectsService.GroupBySetting = new GroupByModel() { GroupByType = this.SelectedRadiobutton, GroupByColumns = this.GroupByModelList };
                _projectsService.SaveGanttChartColumn(Types.ActivityGroupBy);


            }
            catch (Exception ex)
            {
                // Any exception from the branches or the save is logged, and the busy flag is
                // still reset below.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            RenneBex.Infrastructure.StateManager.IsBusy = false;
        }

        private bool CanExecuteDeleteCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        /// <summary>
        /// Marks the Delete button and asks listeners via DeleteGroupByRecordEvent. The actual
        /// column removal happens on the next Ok or Apply, in ApplyGrouping's Delete branch.
        /// </summary>
        private void ExecuteDeleteCommand(RibbonLessDialog dialog)
        {
            SelectedButton = GroupbyButtons.Delete.ToString();
            _eventAggregator.GetEvent<DeleteGroupByRecordEvent>().Publish(string.Empty);
        }

        public bool CanCloseDialog()
        {
            return true;
        }
        /// <summary>
        /// Replaces the whole collection, rather than clearing it, so the bound grid gets one
        /// change notification. Each new row builds its own column list in the GroupByData
        /// constructor, with the interval picker hidden.
        /// </summary>
        public void FillGroupByGrid()
        {
            GroupByDataList = new ObservableCollection<GroupByData>();
            for (int i = 0; i < 20; i++)
            {
                GroupByDataList.Add(new GroupByData { SelectedGroupBy = string.Empty, SelectedGroupInterval = string.Empty, GroupIntervalVisibility = Visibility.Collapsed });
            }
        }

        /// <summary>
        /// Copies each saved column into the grid row at the same index. It needs the 20 rows from
        /// FillGroupByGrid to exist. With more than 20 saved columns, or null GroupByColumns, the
        /// exception is swallowed by the empty catch. In that case the rows filled so far stay
        /// filled and SelectedRadiobutton is not restored.
        /// </summary>
        public void GetGroupByData()
        {
            GroupByModelList = new List<GroupByColumnModel>();
            try
            {

                // The service is called for its side effect of loading GroupBySetting, which is
                // read right after.
                _projectsService.GetGanttChartColumns(Types.ActivityGroupBy);

                if (_projectsService.GroupBySetting != null)
                {
                    this.GroupByModelList = _projectsService.GroupBySetting.GroupByColumns;
                    int cnt = 0;
                    foreach (var item in GroupByModelList)
                    {
                        GroupByData _cn = GroupByDataList[cnt];
                        _cn.SelectedGroupBy = item.GroupBy;
                        _cn.SelectedGroupInterval = item.GroupbyInterval;

                        // A row gets its six interval options, None through Year with values "0"
                        // to "5", only when a saved interval exists. Otherwise its interval list
                        // stays empty and hidden.
                        if (!string.IsNullOrEmpty(item.GroupbyInterval))
                        {
                            _cn.GroupIntervalVisibility = Visibility.Visible;

                            _cn.GroupIntervalList = new ObservableCollection<GanttChartColumn>();
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.None.ToString(), ColumnValue = "0" });
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.Day.ToString(), ColumnValue = "1" });
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.Month.ToString(), ColumnValue = "2" });
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.Quarter.ToString(), ColumnValue = "3" });
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.Week.ToString(), ColumnValue = "4" });
                            _cn.GroupIntervalList.Add(new GanttChartColumn { ColumnText = GroupInterval.Year.ToString(), ColumnValue = "5" });

                        }
                        else
                        {
                            _cn.GroupIntervalVisibility = Visibility.Collapsed;
                        }

                        cnt++;
                    }
                    this.SelectedRadiobutton = _projectsService.GroupBySetting.GroupByType;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region GroupByData Class

        /// <summary>
        /// One grid row. It holds the chosen column and interval plus the option lists the row's
        /// pickers bind to.
        /// </summary>
        public class GroupByData
        {
            public GroupByData()
            {
                GroupByList = new ObservableCollection<GanttChartColumn>();
                // Offers every column from the lookup, sorted by display name, except the four
                // excluded keys below. Each option stores the key as ColumnValue and the display
                // name as ColumnText.
                foreach (var eachvalue in ActivityGanttColumnParameters.columnSettingLookup.OrderBy(ee => ee.Value.Name.ToString()))
                {
                    if ("ACTUAL_DURATION" != eachvalue.Key && "PREDECESSOR_LIST" != eachvalue.Key && "SUCCESSOR_LIST" != eachvalue.Key
                        && "RESOURCES" != eachvalue.Key)
                        GroupByList.Add(new GanttChartColumn { ColumnText = eachvalue.Value.Name, ColumnValue = eachvalue.Key });
                }

                GroupIntervalList = new ObservableCollection<GanttChartColumn>();
            }

            public string SelectedGroupBy { get; set; }
            public string SelectedGroupInterval { get; set; }
            public ObservableCollection<GanttChartColumn> GroupByList { get; set; }
            public ObservableCollection<GanttChartColumn> GroupIntervalList { get; set; }
            public Visibility GroupIntervalVisibility { get; set; }
        }

        #endregion
    }
}
