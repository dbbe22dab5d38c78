/*
 * Drives a dialog that maps user-defined Gantt columns to fields in a source file of type
 * P6_MSSQL, P6_SQLite or XER, and to MS Project custom fields. The constructor fills the file
 * combo, then UpdateNoteXgDataBind loads the saved mapping through the projects service, builds
 * ten default grid rows with DefaultXgDataBind, and lays saved choices over them with
 * MsUdfXceColumnDBBinding and FillUDFCollection. FilterByType is the shared helper: some cases
 * return combo lists, while others replace ActivityCodeModelist with codes read from the file or
 * from saved state. Changing the file snapshots the user's column and MS Project choices, rebuilds
 * the grid and puts them back; OK copies the grid to the projects service, saves it, and publishes
 * the mapping on the event aggregator.
 */
using Infragistics.Windows.DataPresenter;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// View model for the update-note dialog. It keeps its own references to the injected services
    /// besides passing them to the base class. All grid state lives in UpdateNoteXamGridItems,
    /// whose rows are matched by index to the saved lists.
    /// </summary>
    public class ActivityUpdateNoteModel : ActivitiesViewModelBase
    {

        #region Global Variables  

        //Initialized all IEventAggregator, IDialogService, IProjectReaderService and IProjectsService into eventAggregator, dialogService, projectReader and projectsService variables                        
        protected IProjectReaderService _projectReader;        
        /// <summary>
        /// Projects service used to load and save the mapping and the UDF file settings. The
        /// constructor reads IsFileModified through the base class's _projectsService but clears it
        /// on this field.
        /// </summary>
        protected IProjectsService _projService;

        /// <summary>
        /// Activity codes for the selected file. Each grid rebuild empties it, the
        /// ActivityCodeArrayType and DBActivityArrayType cases of FilterByType refill it, the
        /// ActivityCodeTypeName case reads it, and OK copies it to the projects service. It is a
        /// public field, so replacing it raises no change notification.
        /// </summary>
        public List<UDFActivityCodeModel> ActivityCodeModelist;
        #endregion

        #region Default Constructor

        #region Netsed Class UpdateNote
     
        //Added UpdateNote class to contains functional latice and properties.
        public class UpdateNote 
        {
            #region Default Constructor
     
            /// <summary>
            /// - Default Constructor will initialize all Collection and setting default properties of Mapping View DataGrid \n
            /// - Default Constructor will initialize ColumnItems, ActivityItems, SelectTypeItems and MsProjectTypeItems Collection \n
            /// - Initialize all property values id ActivityItems Collection \n
            /// - Divide all the columns with underscore (_), First value is the column name and second value is type selected \n
            /// - For example, Text_Float contain Text is column name and Float is the type
            /// - Get all column items and filter it and store in Column Collection according to column type \n
            /// - Set All property cotains in Type datagrid
            /// </summary>
            public UpdateNote()
            {
                // Each row gets its own instances of these lists, so changing one row's lists does
                // not affect the other rows.
                ColumnItems = new ObservableCollection<GanttChartColumn>();
                ActivityItems = new ObservableCollection<GanttChartColumn>();
                SelectTypeItems = new ObservableCollection<GanttChartColumn>();
                MsProjectTypeItems = new ObservableCollection<GanttChartColumn>();
                MsProjectAreaItems = new ObservableCollection<GanttChartColumn>();

                //Initialize the property value "Select Type" in ActivityItems collection
                this.ActivityItems.Add(new GanttChartColumn() { ColumnText = "Select Type", ColumnValue = "0" });

                //Get all column items
                List<GanttChartColumn> columns = ActivityGanttColumnParameters.columnSettingLookup
                .Where(ee => ee.Key.Contains("UDF")).Select(ee => new GanttChartColumn { ColumnText = ee.Key.Split('_')[0].ToString(), ColumnValue = ee.Key.Split('_')[0].ToString() }).ToList();

                //Group items
                var groupedItemsByName = columns.GroupBy(item => item.ColumnText).Select(grp => grp.OrderBy(item => item.ColumnText).First());

                // Replaces the empty ColumnItems made above with the grouped names. Keys
                // containing "UDF" are cut at the first underscore, and one entry is kept per name
                // in first-seen order. For example, keys UDF1_Text and UDF1_Date both give a
                // single UDF1. Because the list is built per instance, DefaultXgDataBind can prune
                // each row separately.
                this.ColumnItems = new ObservableCollection<GanttChartColumn>(groupedItemsByName);
                // Placeholder at index 0 with value "0". DefaultXgDataBind relies on the real
                // column names starting at index 1.
                this.ColumnItems.Insert(0, new GanttChartColumn() { ColumnText = "Select Column", ColumnValue = "0" });

                // The area list starts with only its placeholder. MsUdfXceColumnDBBinding and
                // SetCurrentColumnItems replace it with the fields of the chosen MS Project type.
                this.MsProjectAreaItems.Add(new GanttChartColumn() { ColumnText = "Select Type", ColumnValue = "0" });
                //Initialize and Set property value of MsProjectTypeItems Item
                this.MsProjectTypeItems.Add(new GanttChartColumn() { ColumnText = "None", ColumnValue = "None" });
                // The type entries use the MsSelectType names as both text and value. These match
                // the ActivityScopeType strings in MsProjectSelectTypeCollection, so FilterByType
                // can filter on the selected value directly.
                this.MsProjectTypeItems.Add(new GanttChartColumn() { ColumnText = MsSelectType.Text.ToString(), ColumnValue = MsSelectType.Text.ToString() });
                this.MsProjectTypeItems.Add(new GanttChartColumn() { ColumnText = MsSelectType.Date.ToString(), ColumnValue = MsSelectType.Date.ToString() });
                this.MsProjectTypeItems.Add(new GanttChartColumn() { ColumnText = MsSelectType.Number.ToString(), ColumnValue = MsSelectType.Number.ToString() });
            }
            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets UserDefined SelectedColumn field.\n            
            /// SelectedColumn as Type Of string
            /// </summary>
            public string SelectedColumn { get; set; }

            /// <summary>
            /// Gets or sets UserDefined SelectedMsType field.\n            
            /// SelectedMsType as Type Of string
            /// </summary>
            public string SelectedMsType { get; set; }

            /// <summary>
            /// Gets or sets UserDefined SelectedMsArea field.\n            
            /// SelectedMsArea as Type Of string
            /// </summary>
            public string SelectedMsArea { get; set; }
            
            /// <summary>
            /// Gets or sets UserDefined SelectedActivityCode field.\n            
            /// SelectedActivityCode as Type Of string
            /// </summary>
            public string SelectedActivityCode { get; set; }

            /// <summary>
            /// Gets or sets UserDefined SelectedType field.\n            
            /// SelectedType as Type Of string
            /// </summary>
            public string SelectedType { get; set; }
            
            /// <summary>
            /// Gets or sets UserDefined IsEnableMsAreaXce field.\n            
            /// IsEnableMsAreaXce as Type Of bool
            /// </summary>
            public bool IsEnableMsAreaXce { get; set; }

            /// <summary>
            /// Gets or sets UserDefined IsEnableTypeXce field.\n            
            /// IsEnableTypeXce as Type Of boolean
            /// </summary>
            public bool IsEnableTypeXce { get; set; }

            /// <summary>
            /// Gets or sets UserDefined IsEnableCodeXce field.\n            
            /// IsEnableCodeXce as Type Of boolean
            /// </summary>
            public bool IsEnableCodeXce { get; set; }

            /// <summary>
            /// Gets or sets UserDefined MsProjectAreaItems field.\n            
            /// MsProjectAreaItems as Type Of ObservableCollection<GanttChartColumn>
            /// </summary>
            public ObservableCollection<GanttChartColumn> MsProjectAreaItems { get; set; }

            /// <summary>
            /// Gets or sets UserDefined MsProjectTypeItems field.\n            
            /// MsProjectTypeItems as Type Of ObservableCollection<GanttChartColumn>
            /// </summary>
            public ObservableCollection<GanttChartColumn> MsProjectTypeItems { get; set; }

            /// <summary>
            /// Gets or sets UserDefined ColumnItems field.\n            
            /// ColumnItems as Type Of ObservableCollection<GanttChartColumn>
            /// </summary>
            public ObservableCollection<GanttChartColumn> ColumnItems { get; set; }

            /// <summary>
            /// Gets or sets UserDefined ActivityItems field.\n            
            /// ActivityItems as Type Of ObservableCollection<GanttChartColumn>
            /// </summary>
            public ObservableCollection<GanttChartColumn> ActivityItems { get; set; }

            /// <summary>
            /// Gets or sets UserDefined SelectTypeItems field.\n            
            /// SelectTypeItems as Type Of ObservableCollection<GanttChartColumn>
            /// </summary>
            public ObservableCollection<GanttChartColumn> SelectTypeItems { get; set; }

            #endregion
        }
        #endregion
        
        #region Declared Properties 

        /// <summary>
        /// Declared DialogService property of Type IDialogService
        /// </summary>        
        private IDialogService _dialogService { get; set; }

        /// <summary>
        /// Declared EventUdfAggregator property of Type IEventAggregator
        /// </summary>        
        private IEventAggregator _eventUdfAggregator { get; set; }

        /// <summary>
        /// Gets value of UpdateNoteXamGridItems 
        /// Adds UpdateNoteXamGridItems property to ObservableCollection<UpdateNote>
        /// </summary>        
        public ObservableCollection<UpdateNote> UpdateNoteXamGridItems
        {
            get { return this._updateNoteXamGridItems; }
            set
            {
                // Notifies only when a different collection is assigned. Rows added to the current
                // collection are reported by the ObservableCollection itself, so
                // UpdateNoteXgDataBind assigns a fresh collection and then fills it.
                if (this._updateNoteXamGridItems != value)
                {
                    this._updateNoteXamGridItems = value;
                    OnPropertyChanged("UpdateNoteXamGridItems");
                }
            }
        }

        /// <summary>
        /// Declared UpdateNoteOkCommand property of Type DelegateCommand<RibbonLessDialog>
        /// </summary>
        public DelegateCommand<RibbonLessDialog> UpdateNoteOkCommand { get; private set; }

        /// <summary>
        /// Declared UpdateNoteCancelCommand property of Type DelegateCommand<RibbonLessDialog>
        /// </summary>
        public DelegateCommand<RibbonLessDialog> UpdateNoteCancelCommand { get; private set; }

        /// <summary>
        /// Declared FileChangeCommand property of Type DelegateCommand
        /// </summary>   
        public DelegateCommand FileChangeCommand { get; private set; }

        /// <summary>
        /// Files offered in the file combo. PrimaveraFileXceDataBind puts the "Select File"
        /// placeholder at index 0, and the constructor selects it again when the project file is
        /// flagged as modified.
        /// </summary>
        public ObservableCollection<UDFDbFileModel> PrimaveraFileItems
        {
            get { return this._primaveraFileItems; }
            set
            {
                if (this._primaveraFileItems != value)
                {
                    this._primaveraFileItems = value; OnPropertyChanged("PrimaveraFileItems");
                }
            }
        }

        /// <summary>
        /// Backing store for SelectedFileItem.
        /// </summary>
        private UDFDbFileModel _selectedFileItem { get; set; }

        /// <summary>
        /// The chosen source file. CheckMissingFile, DefaultXgDataBind and FilterByType all read
        /// this property rather than a parameter, so it must be set before they run.
        /// </summary>
        public UDFDbFileModel SelectedFileItem
        {
            get { return this._selectedFileItem; }
            set
            {
                if (this._selectedFileItem != value)
                {
                    this._selectedFileItem = value;
                    OnPropertyChanged("SelectedFileItem");
                }
            }
        }

        /// <summary>
        /// Height of the alert row area: 50 in the normal state and 70 while the missing-file alert
        /// shows (see ResetAlertText).
        /// </summary>
        private int _rowHeight;

        /// <summary>
        /// Gets and sets RowHeight property value
        /// </summary>
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                if (_rowHeight != value)
                {
                    _rowHeight = value;
                    OnPropertyChanged("RowHeight");
                }
            }
        }


        /// <summary>
        /// Whether the missing-file alert is shown. It is set through ResetAlertText and by Cancel.
        /// </summary>
        private Visibility _fileMissingVisibility;

        /// <summary>
        /// Gets and sets FileMissingVisibility property value
        /// </summary>
        public Visibility FileMissingVisibility
        {
            get { return _fileMissingVisibility; }
            set
            {
                if (_fileMissingVisibility != value) { _fileMissingVisibility = value; OnPropertyChanged("FileMissingVisibility"); }
            }
        }

        /// <summary>
        /// True when CheckMissingFile found the selected source absent. UpdateNoteXgDataBind clears
        /// it before each check. While it is true, the Primavera type combos are built disabled and
        /// OK leaves the service's saved Primavera row list as it was.
        /// </summary>
        private bool _isFileMissing;

        /// <summary>
        /// Gets and sets IsFileMissing property value
        /// </summary>
        public bool IsFileMissing
        {

            get { return _isFileMissing; }
            set
            {
                if (_isFileMissing != value)
                {
                    _isFileMissing = value;
                    OnPropertyChanged("IsFileMissing");
                }
            }
        }

        /// <summary>
        /// Only cleared in this class, in the failure path of UpdateNoteXgDataBind.
        /// </summary>
        private bool _IsBusyIndicator;

        /// <summary>
        ///  Gets and sets IsBusyIndicator property value
        /// </summary>
        public bool IsBusyIndicator
        {
            get { return _IsBusyIndicator; }
            set
            {
                if (_IsBusyIndicator != value)
                {
                    _IsBusyIndicator = value;
                    OnPropertyChanged("IsBusyIndicator");
                }
            }
        }
        #endregion

        /// <summary>
        /// <para>Initializes a new instance of the ActivityUpdateNoteModel class.</para>  
        /// <para><b>Initialize the properties</b></para>
        /// <para><i>Initializes the Update Note OK,Cancel and FileChange Command</i></para> 
        /// <para><i>Reset all Alert Text when view has been renderd</i></para> 
        /// <para><i>Readonly property of Primavera Path is bind to Combo Collection</i></para> 
        /// <para><i>DataBinding for MS Project and Primavera XceColumn</i></para> 
        /// <para><i>UpdateNote <see cref="RenneBex.Modules.Activities.Views.ActivityUpdateNoteModel.UpdateNote"/> Xg Datagrid Databinding</i></para>   
        /// </summary>        
        /// <param name="eventAggregator">The event aggregator is <see cref="T:Prism.Events.IEventAggregator"/></param>
        /// <param name="projectsService">The implementation of <see cref="T:RenneBex.Services.IProjectsService"/> to be used.</param>     
        /// <param name="logger">The implementation of <see cref="T:Prism.Logging.ILoggerFacade"/> to be used.</param>
        /// <param name="dialogService">The implementation of <see cref="T:RenneBex.Infrastructure.Dialogs.IDialogService"/> to be used.</param>     
        /// <param name="projectReader">The implementation of <see cref="T:RenneBex.Services.IProjectReaderService"/> to be used.</param>     

        #endregion

        public ActivityUpdateNoteModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService, IProjectReaderService projectReader, IMessageBoxService messageBoxService)
            : base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            #region Get Primavera Project Path and Ms-Project Project Path saved in Project File(.xml) file

            // The injected services are kept in this class's own fields as well as being passed to
            // the base constructor.
            _eventUdfAggregator = eventAggregator;
            _dialogService = dialogService;
            _projectReader = projectReader;

            _projService = projectsService;  
            #endregion

            #region OK, Cancel and FileChange

            //Initilize UpdateNoteOkCommand Delegate Command inside Constructor
            this.UpdateNoteOkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);

            //Initilize UpdateNoteCancelCommand Delegate Command inside Constructor
            this.UpdateNoteCancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            //Initilize FileChangeCommand Delegate Command inside Constructor
            this.FileChangeCommand = new DelegateCommand(ExecuteFileChangeCommand);

            // Starts empty so SetCurrentColumnItems can read its Count before any snapshot has
            // been taken.
            CurrentColumnItems = new List<UpdateNote>();
            #endregion

            // Starts with the alert hidden and the default row height of 50.
            ResetAlertText(false, 50);

            #region Primavera Column DataBinding
            // The file list must exist before the grid is bound, because UpdateNoteXgDataBind
            // reads SelectedFileItem, which this call sets to the placeholder.
            PrimaveraFileXceDataBind();
            #endregion
            
            #region define UpdateNote Xg DataBinding
            // Passing null makes UpdateNoteXgDataBind select the file saved with the mapping, when
            // one exists, instead of the placeholder.
            UpdateNoteXgDataBind(null);
            #endregion

            #region Check IsFileMdified and change value

            // When the project file is flagged as modified, only the combo selection falls back to
            // the placeholder; the grid built above is not rebuilt. Clearing the flag lets later
            // binds use saved Primavera choices again.
            if (_projectsService.IsFileModified)
            {
                SelectedFileItem = this.PrimaveraFileItems[0];
                _projService.IsFileModified = false;
            }
            #endregion            
        }


        #region Execute FileChange Command

        /// <summary>
        /// <para>Execute Command for FileCommand and Invokes whenever FileCommand event raised from RenneBex View</para>
        /// <para>Binds DataGrid (UpdateNote) and Button bindings will disabled according to IsFileMissing Property</para>        
        /// </summary>
        private void ExecuteFileChangeCommand()
        {
            // Does nothing unless the left mouse button is held when the command runs, so a file
            // change made without the mouse does not rebuild the grid.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // Takes the snapshot first. UpdateNoteXgDataBind replaces the whole row
                // collection, so the user's column and MS Project choices would otherwise be lost.
                GetCurrentColumnItems();
                // Rebuilds the rows for the new file. Primavera choices come from the state saved
                // for that file path, or are reset to defaults.
                this.UpdateNoteXgDataBind(this.SelectedFileItem);
                // Writes the snapshot back by row index over the rebuilt rows. Primavera type and
                // code choices are not part of the snapshot.
                SetCurrentColumnItems();
            }
        }

        #endregion

        #region Execute OK command

        /// <summary>
        /// Execute Comand for OK button
        /// </summary>
        /// <param name="dialog"></param>
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            // OK is always enabled.
            return true;
        }

        /// <summary>
        /// Execute Comand for OK button
        /// </summary>
        /// <param name="dialog"></param>
        private async void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            // This is an async void command handler, so the awaited background work sits inside
            // this try. An exception escaping an async void method could not be caught by the
            // command's caller.
            try
            {
                // The dialog closes before saving, so a failure is reported only through the log.
                dialog.Close();
                // The busy flag is raised here and lowered after the awaited save and publish, or
                // in the catch.
                StateManager.IsBusy = true;

                // A short yield so the UI can show the busy state before the work starts.
                await Task.Delay(100);

                // Created outside Task.Run so the UI-thread continuation can publish the object
                // that the background work fills.
                UDFUpdateNoteModel UDFUpdateNoteModelCollection = new UDFUpdateNoteModel();
                // The mapping is copied and saved on a thread-pool thread. That work reads the
                // grid rows and SelectedFileItem while running.
                await Task.Run(() =>
                {
                    // Throws if SelectedFileItem is null. The exception reaches the catch below
                    // through the continuation and the await.
                    this._projService.UDFFileName = this.SelectedFileItem.Name;
                    this._projService.UDFFileType = this.SelectedFileItem.FileType;
                    this._projService.UDFFilePath = this.SelectedFileItem.Path;
                    // IsFileExist receives the IsFileMissing value as it is.
                    this._projService.IsFileExist = IsFileMissing;
                    // With an empty grid, the service's column lists keep their previous values.
                    if (this.UpdateNoteXamGridItems.Count > 0)
                    {
                        // Saved by row index. MsUdfXceColumnDBBinding and FillUDFCollection read
                        // these back in the same order, so row order is part of what is saved.
                        _projectsService.UDFDBXceColumnItems = this.UpdateNoteXamGridItems.Select(x => new UDfPortFolioColumn { SelectedUDFColumn = x.SelectedColumn, UDFXceColumnItems = x.ColumnItems }).ToList();
                        _projService.UDFMsXceColumnItems = this.UpdateNoteXamGridItems.Select(x => new MsProjectColumn { SelectedUdfMsArea = x.SelectedMsArea, SelectedUdfMsType = x.SelectedMsType, IsEnableMsProjectAreaXce = x.IsEnableMsAreaXce }).ToList();
                        // When the file is missing, the service's UDFXgItemList keeps its previous
                        // value instead of taking the rows built without a file.
                        if (!this.IsFileMissing)
                            _projService.UDFXgItemList = this.UpdateNoteXamGridItems.Select(x => new UDFXgItem { SelectedUDFType = x.SelectedType, SelectedUDFActivityCode = x.SelectedActivityCode, IsEnableXceType = x.IsEnableTypeXce, IsEnableXceCode = x.IsEnableCodeXce, UDFTypeXceItems = x.SelectTypeItems, UDFActivityCodeXceItems = x.ActivityItems }).ToList();
                    }
                    // Reset first, so an empty ActivityCodeModelist results in an empty saved code
                    // list rather than the codes of an earlier file.
                    _projService.ActivityCodeItemList = new List<ActivityCodeItem>();
                    if (this.ActivityCodeModelist.Count > 0)
                    {
                        _projService.ActivityCodeItemList = this.ActivityCodeModelist.Select(a => new ActivityCodeItem() { ActivityCode = a.ActivityCode, ActivityScopeType = a.ActivityScopeType, ActivityType = a.ActivityType, ActivityProjectId = a.ProjId, TaskId = a.TaskId }).ToList();
                    }
                    // Persists what was just set on the service. The event below is published only
                    // if this returns without throwing.
                    _projService.SaveUpdateNote();

                    // These empty lists are replaced just below.
                    UDFUpdateNoteModelCollection.MSProjectUDFItems = new List<UserDefinedField>();
                    UDFUpdateNoteModelCollection.PrimaveraUDFItems = new List<UserDefinedField>();

                    // One entry per grid row, with the Primavera file path and type repeated on
                    // every entry.
                    UDFUpdateNoteModelCollection.PrimaveraUDFItems = UpdateNoteXamGridItems.Select(x => new UserDefinedField() { SelectedRenneBex = x.SelectedColumn, PrimaveraSelectedType = x.SelectedType, SelectedPrimavera = x.SelectedActivityCode, PrimaveraSelectedDBFile = this.SelectedFileItem.Path, PrimaveraSelectedDBFileType = this.SelectedFileItem.FileType }).ToList();
                    // MS Project entries carry only the column, type and area. Rows left at
                    // "None"/"Select Type" are included too.
                    UDFUpdateNoteModelCollection.MSProjectUDFItems = UpdateNoteXamGridItems.Select(x => new UserDefinedField() { SelectedRenneBex = x.SelectedColumn, SelectedMsProjectType = x.SelectedMsType, SelectedMsProjectArea = x.SelectedMsArea }).ToList();
                })
                .ContinueWith((t) =>
                {
                    // Rethrows any exception from the background work. A failed save therefore
                    // skips the publish and reaches the catch through the await.
                    t.GetAwaiter().GetResult();
                    // Runs on the UI thread, because the continuation is scheduled on the captured
                    // synchronization context.
                    _eventAggregator.GetEvent<ActivityUDFMappingEvent>().Publish(UDFUpdateNoteModelCollection);
                                        }, TaskScheduler.FromCurrentSynchronizationContext());

                // Reached only after the continuation has finished, because the await covers the
                // task returned by ContinueWith.
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                dialog.Close();
                // The busy flag is cleared on failure too, so the UI is not left in the busy
                // state.
                StateManager.IsBusy = false;
                // The full exception text is logged at High priority; no message is shown to the
                // user.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }            
        }

        #endregion

        #region Execute Cancel command

        /// <summary>
        /// Execute Comand for Cancel button
        /// </summary>
        /// <param name="dialog"></param>
        bool CanExecuteCancelCommand(RibbonLessDialog dialogArg)
        {
            // Cancel is always enabled.
            return true;
        }

        /// <summary>
        /// Execute Comand for Cancel button
        /// </summary>
        /// <param name="dialog"></param>
        private void ExecuteCancelCommand(RibbonLessDialog dialogObj)
        {
            // Cancel restores the default alert state and row height before closing. The grid and
            // selections are left as they are, and nothing is saved.
            this.FileMissingVisibility = Visibility.Hidden;
            this.RowHeight = 50;
            dialogObj.Close();
        }
        #endregion

        #region Primavera Xce and Default Xce Data Bind

        #region Primavera file xce Datagrid Databinding

        /// <summary>        
        /// Contains Primavera file path details Databinding information.
        /// </summary>
        public ObservableCollection<UpdateNote> _updateNoteXamGridItems;

        /// <summary>        
        /// Contains Primavera file path details Databinding information.
        /// </summary>
        public ObservableCollection<UDFDbFileModel> _primaveraFileItems;

        /// <summary>
        /// Builds the file combo. The list starts with the "Select File" placeholder (empty path
        /// and type), followed by the files stored as the first value of
        /// UDFViewParameters.parametersLookup, cast to an ObservableCollection of UDFDbFileModel.
        /// The placeholder is then selected. Any exception is logged, and the list keeps whatever
        /// was added before it.
        /// </summary>
        private void PrimaveraFileXceDataBind()
        {
            try
            {
                PrimaveraFileItems = new ObservableCollection<UDFDbFileModel>();
                
                //Adds the "Select File" value as default to PrimaveraFileItems collections
                PrimaveraFileItems.Add(new UDFDbFileModel { Name = "Select File", Path = string.Empty, FileType = string.Empty });

                //Adds range of values to PrimaveraFileItems collections
                PrimaveraFileItems.AddRange((UDFViewParameters.parametersLookup.FirstOrDefault().Value) as ObservableCollection<UDFDbFileModel>);
                // Index 0 is the placeholder, so the first grid bind sees an empty FileType unless
                // saved state replaces the selection.
                SelectedFileItem = this.PrimaveraFileItems[0];
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion

        #region UpdateNote Xg Databinding

        /// <summary>
        /// Gets the filtered Primavera and MsProject and Data saved in Projects xml file column items and displays in the DataGrid. 
        /// </summary>
        /// <param name="selectedFileItem"></param>
        public void UpdateNoteXgDataBind(UDFDbFileModel selectedFileItem)
        {
            // Order matters here. The saved container is loaded, the file is chosen and checked,
            // the ten default rows are built, and only then are saved choices laid over them,
            // because the overlays index into those rows. An exception stops the remaining steps,
            // clears the busy indicator and is logged.
            try
            {
                // A new collection rather than Clear, so the grid binding is notified through the
                // property setter.
                UpdateNoteXamGridItems = new ObservableCollection<UpdateNote>();
                // CheckMissingFile only ever sets the flag, so it is cleared here first.
                IsFileMissing = false;
                ResetAlertText(false, 50);
                // Codes from the previous file are dropped; they are loaded again below from the
                // file or from saved state.
                ActivityCodeModelist = new List<UDFActivityCodeModel>();
                // Loads the saved mapping into _projService.UDFUpdateNoteModel. The container may
                // be null, and each use below checks for that.
                _projService.GetUpdateNote();
                UDFContainer containerModel = _projService.UDFUpdateNoteModel;

                // The constructor passes null. In that case the file saved with the mapping
                // becomes the selection, built as a new object from the saved name, path and type
                // rather than taken from PrimaveraFileItems.
                if (selectedFileItem == null && containerModel != null)
                {
                    selectedFileItem = new UDFDbFileModel() { Name = containerModel.FileName, Path = containerModel.FilePath, FileType = containerModel.FileType };
                    SelectedFileItem = selectedFileItem;
                }

                // Sets IsFileMissing for the current SelectedFileItem. Errors inside it are logged
                // there and do not stop this bind.
                CheckMissingFile();

                // Type combos are enabled only for a real file that exists. For the "Select File"
                // placeholder or a missing file, the ten rows are built with IsEnableTypeXce
                // false. The null test is on the parameter and the name test on the
                // SelectedFileItem property.
                if (selectedFileItem != null && SelectedFileItem.Name.Trim() != "Select File".Trim() && !IsFileMissing)
                {
                    DefaultXgDataBind(true);
                }
                else
                {
                    DefaultXgDataBind(false);
                }
                // Saved column and MS Project choices are applied whether or not the file exists.
                // Saved Primavera choices are applied only under the stricter test below.
                if (containerModel != null)
                {
                    MsUdfXceColumnDBBinding(containerModel);
                    // Saved Primavera selections are reused only when the file exists, the project
                    // file is not flagged as modified, and the saved dictionary has an entry for
                    // this exact path. Because the path is the key, a file saved under another
                    // path starts from defaults.
                    if (selectedFileItem != null && !IsFileMissing && !_projService.IsFileModified && containerModel.UDFDataDictionary.ContainsKey(selectedFileItem.Path))
                    {
                        FillUDFCollection(selectedFileItem.Path, selectedFileItem.FileType, containerModel);
                        // Codes are then read from the file itself, replacing
                        // ActivityCodeModelist. The empty collection returned by this case is
                        // ignored.
                        FilterByType((int)FilterBy.ActivityCodeArrayType, SelectedFileItem.FileType);
                    }
                }
                // Codes are loaded when the file is present, or when the project is flagged as
                // modified even if the file is missing. The Count test avoids a second read when
                // the branch above already loaded them.
                if (!IsFileMissing || _projService.IsFileModified)
                {
                    if (ActivityCodeModelist.Count == 0)
                    {
                        // The placeholder's empty FileType matches none of the three reader cases,
                        // so ActivityCodeModelist stays empty for it.
                        FilterByType((int)FilterBy.ActivityCodeArrayType, SelectedFileItem.FileType);
                    }
                }
                if (IsFileMissing)
                {
                    // Shows the missing-file alert and sets the row height to 70 instead of 50.
                    ResetAlertText(true, 70);
                }                

            }
            catch (Exception ex)
            {
                // Clears the busy indicator on failure. Rows added before the failure stay in the
                // grid.
                IsBusyIndicator = false;
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Sets the alert row height, and shows the missing-file alert when flag is true or hides
        /// it otherwise. Callers pass (false, 50) for the normal state and (true, 70) when the file
        /// is missing.
        /// </summary>
        private void ResetAlertText(Boolean flag, int height)
        {
            this.RowHeight = height;
            if (flag)
            {
                this.FileMissingVisibility = Visibility.Visible;
            }
            else
            {
                this.FileMissingVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Copies saved Primavera type and code selections, and their combo lists, into the grid,
        /// matching saved item i to row i. The caller has already checked that filePath is a key of
        /// the dictionary. More saved items than grid rows throw on the indexer, and the caller's
        /// catch logs it, leaving the earlier rows updated.
        /// </summary>
        private void FillUDFCollection(string filePath, string fileType, UDFContainer containerModel)
        {
            UDFUpdateNote updateModel = containerModel.UDFDataDictionary[filePath];
            // A null or empty saved list leaves the default rows as built.
            if (updateModel.UDFItemCollection != null && updateModel.UDFItemCollection.Count > 0)
            {
                for (int i = 0; i < updateModel.UDFItemCollection.Count; i++)
                {
                    // Each row's combo lists are set before its selections, so every selection is
                    // assigned after the list it belongs to.
                    this.UpdateNoteXamGridItems[i].SelectTypeItems = updateModel.UDFItemCollection[i].UDFTypeXceItems;
                    this.UpdateNoteXamGridItems[i].ActivityItems = updateModel.UDFItemCollection[i].UDFActivityCodeXceItems;
                    this.UpdateNoteXamGridItems[i].SelectedType = updateModel.UDFItemCollection[i].SelectedUDFType;
                    this.UpdateNoteXamGridItems[i].SelectedActivityCode = updateModel.UDFItemCollection[i].SelectedUDFActivityCode;
                    this.UpdateNoteXamGridItems[i].IsEnableTypeXce = updateModel.UDFItemCollection[i].IsEnableXceType;
                    this.UpdateNoteXamGridItems[i].IsEnableCodeXce = updateModel.UDFItemCollection[i].IsEnableXceCode;                    
                }
            }
        }

        /// <summary>
        /// Gets the default Primavera and MsProject and Label Columns and displays in the DataGrid. 
        /// </summary>
        /// <param name="flag"></param>
        public void DefaultXgDataBind(bool flag)
        {
            // Builds exactly ten rows, one per UDF column name, taken in order from index 1 of the
            // column-setting list. With fewer than ten distinct names the indexer throws; the
            // catch logs it and the grid keeps the rows added so far. flag sets only
            // IsEnableTypeXce, while the code and MS Project area combos start disabled.
            try
            {
                // Type choices shared by all rows. The list is just "None" when the file type is
                // empty (the placeholder); otherwise it is the full Primavera type lookup.
                ObservableCollection<GanttChartColumn> ganttChartColumn = FilterByType((int)FilterBy.Type, this.SelectedFileItem.FileType);
                // The same list each row's own ColumnItems starts with: "Select Column" at 0, then
                // the distinct UDF column names.
                ObservableCollection<GanttChartColumn> comboBindItemSource = FilterByType((int)FilterBy.ColumnSetting, "");
                for (int i = 0; i < 10; i++)
                {
                    // Offset by one to skip the "Select Column" placeholder, so row 0 gets the
                    // first real column name and row 9 the tenth.
                    string colItem = comboBindItemSource[i + 1].ColumnText;
                    // Each new UpdateNote builds its own ColumnItems, ActivityItems and MS Project
                    // lists in its constructor. Only SelectTypeItems is set here, and that single
                    // collection instance is shared by all ten rows.
                    UpdateNoteXamGridItems.Add(new UpdateNote
                    {
                        SelectTypeItems = ganttChartColumn,
                        SelectedColumn = colItem.ToString(),
                        SelectedActivityCode = "Select Type",
                        SelectedType = "None",
                        IsEnableTypeXce = flag,
                        IsEnableCodeXce = false,
                        SelectedMsArea = "Select Type",
                        SelectedMsType = "None",
                        IsEnableMsAreaXce = false
                    });
                }
                // Narrows each row's column combo to its placeholder and its own column by
                // removing indices 10 down to 1, except row+1. Going downward keeps the remaining
                // indices valid during removal. For example, row 2 loses 10 through 4, then 2 and
                // 1, keeping "Select Column" and the former index 3, the name row 2 selected
                // above. Entries past index 10 are not touched.
                for (int row = 0; row < UpdateNoteXamGridItems.Count; row++)
                {
                    for (int col = 10; col >= 0; col--)
                    {
                        // Column 0 is the placeholder and row+1 is the row's own column; every
                        // other index up to 10 is removed.
                        if (col != 0 && col != (row + 1))
                        {
                            UpdateNoteXamGridItems[row].ColumnItems.RemoveAt(col);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Function to filtering Ganttchat column items with different criteria mentioned. 
        /// </summary>
        /// <param name="type"> type</param>        
        /// <param name="flag">flag</param>
        /// <returns>Filtered Items in ObservableCollection<RenneBex.Infrastructure.Setting.GanttChartColumn></returns>
        public ObservableCollection<GanttChartColumn> FilterByType(int flag, string type)
        {
            // Dispatches on flag, a FilterBy value cast to int. Four cases return a combo list.
            // DBActivityArrayType and ActivityCodeArrayType instead replace ActivityCodeModelist
            // and return an empty collection. An exception is logged and the list built so far is
            // returned, so the result is never null; an unmatched flag returns an empty
            // collection.
            ObservableCollection<GanttChartColumn> FilteredItems = new ObservableCollection<GanttChartColumn>();
            try
            {
                switch (flag)
                {
                    // Lists the codes whose ActivityScopeType equals type. Nothing is added for
                    // "None" or when no codes are loaded, but the "Select Type" entry is still
                    // inserted.
                    case (int)FilterBy.ActivityCodeTypeName:
                        if (!type.Equals("None") && this.ActivityCodeModelist != null && this.ActivityCodeModelist.Count > 0)
                        {
                            // EPS-scoped codes are limited to the project ids listed for the
                            // selected file's type in the EPS lookup. With no entry in that
                            // lookup, the result holds only the placeholder.
                            if (type.Equals("AS_EPS"))
                            {
                                if (UDFProjectIdsParameters.epsParametersLookup.ContainsKey(SelectedFileItem.FileType))
                                {
                                    List<int> projIds = UDFProjectIdsParameters.epsParametersLookup[SelectedFileItem.FileType] as List<int>;
                                    // If the lookup value is not a List<int>, the as cast gives
                                    // null and the foreach throws. The catch then returns the list
                                    // built so far.
                                    foreach (int item in projIds)
                                    {
                                        // ActivityScopeType doubles as ColumnValue, so every entry
                                        // carries the scope name as its value.
                                        List<GanttChartColumn> activitylist = this.ActivityCodeModelist.Where(ee => ee.ProjId == item && ee.ActivityScopeType == type).Select(c => new GanttChartColumn { ColumnText = c.ActivityCode, ColumnValue = c.ActivityScopeType }).ToList();
                                        if (activitylist != null && activitylist.Count > 0)
                                        {
                                            // A whole project batch is skipped if any of its code
                                            // names is already present. For example, after A and B
                                            // are added, a later batch of B and C adds nothing, so
                                            // C is lost too.
                                            if (!FilteredItems.Any(fitem => activitylist.Select(a => a.ColumnText).Contains(fitem.ColumnText)))
                                            {
                                                FilteredItems.AddRange(activitylist);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (type.Equals("AS_Project"))
                            {
                                // Project-scoped codes use the plain project-id lookup in the same
                                // way.
                                if (UDFProjectIdsParameters.parametersLookup.ContainsKey(SelectedFileItem.FileType))
                                {
                                    List<int> projIds = UDFProjectIdsParameters.parametersLookup[SelectedFileItem.FileType] as List<int>;
                                    foreach (int item in projIds)
                                    {
                                        List<GanttChartColumn> activitylist = this.ActivityCodeModelist.Where(ee => ee.ProjId == item && ee.ActivityScopeType == type).Select(c => new GanttChartColumn { ColumnText = c.ActivityCode, ColumnValue = c.ActivityScopeType }).ToList();
                                        if (activitylist != null && activitylist.Count > 0)
                                        {
                                            if (!FilteredItems.Any(fitem => activitylist.Select(a => a.ColumnText).Contains(fitem.ColumnText)))
                                            {
                                                FilteredItems.AddRange(activitylist);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any other scope takes all loaded codes of that scope across
                                // every project, without removing duplicates.
                                FilteredItems = new ObservableCollection<GanttChartColumn>(this.ActivityCodeModelist.Where(ee => ee.ActivityScopeType == type).Select(c => new GanttChartColumn { ColumnText = c.ActivityCode, ColumnValue = c.ActivityScopeType }).ToList());
                            }
                        }
                        // The placeholder carries the requested scope as its value, not "0".
                        FilteredItems.Insert(0, new GanttChartColumn() { ColumnText = "Select Type", ColumnValue = type });
                        break;
                    // Lists MS Project fields from the fixed list in
                    // MsProjectSelectTypeCollection. Type "None", or any type not in that list,
                    // yields only the placeholder.
                    case (int)FilterBy.MsActivityCodeTypeName:
                        List<UDFActivityCodeModel> list = MsProjectSelectTypeCollection();
                        FilteredItems = new ObservableCollection<GanttChartColumn>(list.Where(ee => ee.ActivityScopeType == type).Select(c => new GanttChartColumn { ColumnText = c.ActivityCode, ColumnValue = c.ActivityScopeType }).ToList());
                        FilteredItems.Insert(0, new GanttChartColumn() { ColumnText = "Select Type", ColumnValue = type });
                        break;
                    // Starts with "None", but a non-empty file type replaces that list with the
                    // whole Primavera type lookup, using values as display text and keys as
                    // values. The type string only decides which of the two lists is returned.
                    case (int)FilterBy.Type:
                        FilteredItems.Add(new GanttChartColumn() { ColumnText = "None", ColumnValue = "None" });
                        if (!string.IsNullOrEmpty(type))
                        {
                            FilteredItems = new ObservableCollection<GanttChartColumn>(UDFPrimaveraType.PrimaveraTypeLookup.Select(ee => new GanttChartColumn { ColumnText = ee.Value.ToString(), ColumnValue = ee.Key.ToString() }).ToList());
                        }
                        break;
                    // Same extraction as the UpdateNote constructor: the first
                    // underscore-separated part of every key containing "UDF", one per name in
                    // first-seen order, behind "Select Column".
                    case (int)FilterBy.ColumnSetting:
                        List<GanttChartColumn> columns = ActivityGanttColumnParameters.columnSettingLookup
                                                .Where(ee => ee.Key.Contains("UDF")).Select(ee => new GanttChartColumn { ColumnText = ee.Key.Split('_')[0].ToString(), ColumnValue = ee.Key.Split('_')[0].ToString() }).ToList();
                        var groupedItemsByName = columns.GroupBy(item => item.ColumnText).Select(grp => grp.OrderBy(item => item.ColumnText).First());
                        FilteredItems = new ObservableCollection<GanttChartColumn>(groupedItemsByName);
                        FilteredItems.Insert(0, new GanttChartColumn() { ColumnText = "Select Column", ColumnValue = "0" });
                        break;
                    // Here type is a file path. Loads the activity codes saved for that path,
                    // mapping ActivityProjectId back to ProjId, or leaves ActivityCodeModelist
                    // empty when nothing is saved for it.
                    case (int)FilterBy.DBActivityArrayType:
                        this.ActivityCodeModelist = new List<UDFActivityCodeModel>();
                        if (this._projService.UDFUpdateNoteModel != null && this._projService.UDFUpdateNoteModel.UDFDataDictionary.ContainsKey(type))
                        {
                            UDFUpdateNote UDFUpdateNoteModel = this._projService.UDFUpdateNoteModel.UDFDataDictionary[type];
                            if (UDFUpdateNoteModel.ActivityCodeCollection != null)
                            {
                                this.ActivityCodeModelist = UDFUpdateNoteModel.ActivityCodeCollection.Select(a => new UDFActivityCodeModel() { ActivityCode = a.ActivityCode, ActivityScopeType = a.ActivityScopeType, ActivityType = a.ActivityType, ProjId = a.ActivityProjectId, TaskId = a.TaskId }).ToList();
                            }
                        }
                        break;
                    // Here type is a file type. Codes are read from the file at
                    // SelectedFileItem.Path with the matching reader; any other type, including
                    // the placeholder's empty type, leaves the list empty.
                    case (int)FilterBy.ActivityCodeArrayType:
                        this.ActivityCodeModelist = new List<UDFActivityCodeModel>();
                        if (type == ProjectTypes.P6_MSSQL.ToString())
                        {
                            this.ActivityCodeModelist = this._projectReader.GetSqlActivityCode(this.SelectedFileItem.Path);
                        }
                        else if (type == ProjectTypes.P6_SQLite.ToString())
                        {
                            this.ActivityCodeModelist = this._projectReader.GetSqliteActivityCode(this.SelectedFileItem.Path);
                        }
                        else if (type == ProjectTypes.XER.ToString())
                        {
                            this.ActivityCodeModelist = this._projectReader.GetXerActivityCode(this.SelectedFileItem.Path);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            return FilteredItems;
        }
        /// <summary>
        /// Function to Select MS-Project Types
        /// </summary>
        /// <returns>Returns List<UDFActivityCodeModel> type</returns>
        public List<UDFActivityCodeModel> MsProjectSelectTypeCollection()
        {
            // Fixed catalogue of MS Project custom fields, built fresh on each call. It holds
            // Text1 to Text30 under Text; Date1 to Date10, Start1 to Start10 and Finish1 to
            // Finish10 under Date; and Number1 to Number10 under Number, 70 entries in all.
            // ActivityScopeType holds the type name that FilterByType filters on.
            return new List<UDFActivityCodeModel>()
            {
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text1" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text2" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text3" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text4" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text5" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text6" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text7" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text8" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text9" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text10" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text11" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text12" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text13" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text14" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text15" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text16" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text17" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text18" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text19" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text20" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text21" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text22" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text23" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text24" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text25" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text26" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text27" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text28" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text29" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Text.ToString(), ActivityType = MsSelectType.Text.ToString(),ActivityCode = "Text30" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date1" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date2" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date3" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date4" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date5" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date6" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date7" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date8" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date9" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Date10" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start1" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start2" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start3" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start4" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start5" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start6" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start7" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start8" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start9" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Start10" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish1" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish2" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish3" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish4" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish5" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish6" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish7" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish8" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish9" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Date.ToString(), ActivityType = MsSelectType.Date.ToString(),ActivityCode = "Finish10" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number1" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number2" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number3" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number4" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number5" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number6" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number7" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number8" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number9" },
                new UDFActivityCodeModel() { ActivityScopeType = MsSelectType.Number.ToString(), ActivityType = MsSelectType.Number.ToString(),ActivityCode = "Number10" },
            };
        }
        /// <summary>
        /// Restores saved column and MS Project choices by row index. It runs only when both saved
        /// lists and the grid are non-empty. It loops over the saved UDF column list and indexes
        /// the MS list and the grid with the same i, so both must be at least as long; OK writes
        /// both lists from the same rows. A null or shorter list throws, and the catch logs it,
        /// leaving earlier rows restored.
        /// </summary>
        private void MsUdfXceColumnDBBinding(UDFContainer model)
        {
            try
            {
                List<MsProjectColumn> msXceColumnList = model.MsXceColumnList;
                List<UDfPortFolioColumn> udfXceColumnList = model.UDFXceColumnList;                
                if (msXceColumnList.Count > 0 && udfXceColumnList.Count > 0 && this.UpdateNoteXamGridItems.Count > 0)
                {
                    for (int i = 0; i < udfXceColumnList.Count; i++)
                    {
                        // The saved ColumnItems instance replaces the pruned list built by
                        // DefaultXgDataBind.
                        this.UpdateNoteXamGridItems[i].ColumnItems = udfXceColumnList[i].UDFXceColumnItems;
                        this.UpdateNoteXamGridItems[i].SelectedColumn = udfXceColumnList[i].SelectedUDFColumn;
                        // The MS Project pair is restored only when both a type and an area were
                        // chosen; a type with no area falls back to defaults. The area list is
                        // rebuilt for the saved type before the area is selected.
                        if (!msXceColumnList[i].SelectedUdfMsType.Equals("None") && !msXceColumnList[i].SelectedUdfMsArea.Equals("Select Type"))
                        {
                            this.UpdateNoteXamGridItems[i].SelectedMsType = msXceColumnList[i].SelectedUdfMsType;
                            this.UpdateNoteXamGridItems[i].MsProjectAreaItems = FilterByType((int)FilterBy.MsActivityCodeTypeName, msXceColumnList[i].SelectedUdfMsType);
                            this.UpdateNoteXamGridItems[i].SelectedMsArea = msXceColumnList[i].SelectedUdfMsArea;
                            this.UpdateNoteXamGridItems[i].IsEnableMsAreaXce = msXceColumnList[i].IsEnableMsProjectAreaXce;
                        } else
                        {
                            // These defaults match what DefaultXgDataBind sets. MsProjectAreaItems
                            // keeps the placeholder-only list from the constructor.
                            this.UpdateNoteXamGridItems[i].SelectedMsType = "None";
                            this.UpdateNoteXamGridItems[i].SelectedMsArea = "Select Type";
                            this.UpdateNoteXamGridItems[i].IsEnableMsAreaXce = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Only ever sets IsFileMissing to true, so the caller clears it first. SQLite and XER
        /// sources are checked on disk, and MSSQL through the project reader. Any other type,
        /// including the placeholder's empty type, is never flagged. A null SelectedFileItem throws
        /// and is logged at Medium priority, leaving the flag false.
        /// </summary>
        private void CheckMissingFile()
        {
            try
            {
                if (SelectedFileItem.FileType == ProjectTypes.P6_SQLite.ToString() || SelectedFileItem.FileType == ProjectTypes.XER.ToString())
                {
                    // The text after the last '=' is taken, so "Data Source=plan.db" gives
                    // "plan.db", while a plain path without '=' is used whole.
                    string tempPath = SelectedFileItem.Path.Split('=').LastOrDefault();
                    if (SelectedFileItem.FileType == ProjectTypes.XER.ToString())
                    {
                        // XER paths are used as stored, replacing the result of the split above.
                        tempPath = SelectedFileItem.Path;
                    }
                    // An empty path is not treated as missing.
                    if (!string.IsNullOrEmpty(tempPath) && !System.IO.File.Exists(tempPath))
                    {
                        IsFileMissing = true;
                    }
                }
                else if (SelectedFileItem.FileType == ProjectTypes.P6_MSSQL.ToString())
                {
                    // The project reader decides from the stored path whether the MSSQL source is
                    // missing.
                    if (this._projectReader.CheckForMissingSQL(this.SelectedFileItem.Path))
                    {
                        IsFileMissing = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Snapshot of each row's column and MS Project choices, taken before a file change. Each
        /// entry is a new UpdateNote that builds its own default lists in its constructor, but only
        /// the four copied properties are read back.
        /// </summary>
        List<UpdateNote> CurrentColumnItems { get; set; }

        /// <summary>
        /// ColumnItems is copied by reference, so the snapshot shares those collections with the
        /// old rows. A null or empty grid leaves the previous snapshot in place.
        /// </summary>
        void GetCurrentColumnItems()
        {
            try
            {
                if (this.UpdateNoteXamGridItems != null && this.UpdateNoteXamGridItems.Count > 0)
                {
                    // Immediately replaced by the projection below.
                    CurrentColumnItems = new List<UpdateNote>();
                    CurrentColumnItems = this.UpdateNoteXamGridItems.Select(x => new UpdateNote {
                        SelectedMsType = x.SelectedMsType,
                        SelectedMsArea = x.SelectedMsArea,
                        SelectedColumn = x.SelectedColumn,
                        ColumnItems = x.ColumnItems
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Writes the snapshot back by index, so the grid must have at least as many rows as the
        /// snapshot; both come from ten-row grids built by DefaultXgDataBind. The area list is
        /// rebuilt from the saved type before the area is set, and for "None" it is just the
        /// placeholder. IsEnableMsAreaXce keeps the value the rebuilt row received.
        /// </summary>
        void SetCurrentColumnItems()
        {
            try
            {
                // CurrentColumnItems is not null here, because the constructor sets it to an empty
                // list and later assignments are lists.
                if (this.UpdateNoteXamGridItems != null && this.UpdateNoteXamGridItems.Count > 0 && CurrentColumnItems.Count > 0)
                {
                    for(int i=0;i<CurrentColumnItems.Count;i++)
                    {
                        this.UpdateNoteXamGridItems[i].ColumnItems = CurrentColumnItems[i].ColumnItems;
                        this.UpdateNoteXamGridItems[i].SelectedColumn = CurrentColumnItems[i].SelectedColumn;
                        this.UpdateNoteXamGridItems[i].SelectedMsType = CurrentColumnItems[i].SelectedMsType;
                        // Rebuilt before SelectedMsArea is set, so the area list matches the
                        // restored type.
                        this.UpdateNoteXamGridItems[i].MsProjectAreaItems = FilterByType((int)FilterBy.MsActivityCodeTypeName, CurrentColumnItems[i].SelectedMsType);                        
                        this.UpdateNoteXamGridItems[i].SelectedMsArea = CurrentColumnItems[i].SelectedMsArea;
                    }                   
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }    
}
