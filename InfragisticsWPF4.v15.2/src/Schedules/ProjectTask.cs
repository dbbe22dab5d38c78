using System;
using System.ComponentModel;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Collections;
using Infragistics.Collections.Serialization;
using System.Collections.Specialized;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents an activity (or task) in a project.
	/// </summary>
	public partial class ProjectTask : Infragistics.PropertyChangeNotifierExtended, IProjectTask
	{
		#region Member Variables

		/// <summary>
		/// Property names used when raising change notifications for the link and resource text
		/// values. They must match the names checked in OnSubObjectPropertyChanged.
		/// </summary>
		internal const string SuccessorsIdTextProperty = "SuccessorsIdText";
		internal const string PredecessorsIdTextProperty = "PredecessorsIdText";
		internal const string ResourcesTextProperty = "ResourcesText";

		private object _dataItem;
		private string _taskName;
		private ManualDateTime _manualStart;
		private ManualDateTime _manualFinish;
		private ManualProjectDuration _manualDuration;
		private ProjectDurationFormat _durationFormat;
		private System.Nullable<System.DateTime> _deadline;
		private ProjectTaskConstraintType _constraintType;
		private System.Nullable<System.DateTime> _constraintDate;
		private ChildProjectTaskCollection _tasks;
		private int _id;
		/// <summary>
		/// The parent task. Setting it triggers the project and outline handling in
		/// OnPropertyChanged.
		/// </summary>
		private ProjectTask _parent;
		private int _index;
		private decimal _percentComplete;
		/// <summary>
		/// The project this task currently belongs to. It follows the parent's project unless the
		/// task is being repositioned.
		/// </summary>
		private Project _project;
		private ProjectTaskDependencyCollection _predecessors;
		private ProjectTaskDependencyCollection _successors;
		private ProjectTaskResourceCollection _resources;
		private string _notes;
		/// <summary>
		/// Records which groups of properties have changed and have not yet been processed. The Id
		/// group is set in OnSubObjectPropertyChanged.
		/// </summary>
		private ProjectTask.PendingChangeFlags _dirtyProperties;
		private int _outlineLevel;
		private ProjectDuration _actualDuration;
		private System.Nullable<System.DateTime> _actualFinish;
		private System.Nullable<System.DateTime> _actualStart;
		private string _refId;
		private System.Nullable<System.DateTime> _projectLastUpdated;
		private decimal _projActualDuration;
		private decimal _projRemainingDuration;
		private decimal _projDuration;
		private string _projectName;
		private string _uniqueRefID;
		private string _uniqueTaskId;
		private string _predecessorTaskIdList;
		private System.Nullable<System.DateTime> _earlyFinish;
		private System.Nullable<System.DateTime> _earlyStart;
		private System.Nullable<System.DateTime> _lateFinish;
		private System.Nullable<System.DateTime> _lateStart;
		private ProjectDuration _startSlack;
		private ProjectDuration _finishSlack;
		private ProjectDuration _freeSlack;
		private ProjectDuration _totalSlack;
		private ProjectDuration _remainingDuration;
		private ProjectDuration _scheduledDuration;
		private System.DateTime _scheduledFinish;
		private System.DateTime _scheduledStart;
		private TaskValueSynchronizer _valueSynchronizer;
		private string _previouslySetValue;
		private System.Nullable<System.DateTime> _calculatedStart;
		private System.Nullable<System.DateTime> _calculatedFinish;
		private System.Nullable<System.DateTime> _completeThrough;
		private System.Nullable<System.DateTime> _earlyStartDate;
		private System.Nullable<System.DateTime> _earlyFinishDate;
		private System.Nullable<System.DateTime> _lateStartDate;
		private System.Nullable<System.DateTime> _lateFinishDate;
		private System.Nullable<System.DateTime> _activityStartDate;
		private System.Nullable<System.DateTime> _activityFinishDate;
		private System.Nullable<System.DateTime> _actualStartModified;
		private System.Nullable<System.DateTime> _actualFinishModified;
		private string _projguid;
		private int _projid;
		private int _wbsid;
		private string _projectid;
		private System.Nullable<System.DateTime> _mustfinishby;
		private string _addedby;
		private System.Nullable<System.DateTime> _dateadded;
		private System.Nullable<System.DateTime> _lastupdated;
		private System.Nullable<System.DateTime> _datadate;
		private double _originalbudget;
		private int _parentwbs;
		private System.Nullable<System.DateTime> _baselinestartdate;
		private System.Nullable<System.DateTime> _baselinefinishdate;
		private double _baselineduration;
		private double _totalfloat;
		private double _actuallaborcost;
		private double _actuallaborunit;
		private double _actualmaterialcost;
		private double _actualnonlabourcost;
		private double _actualnonlabourunit;
		private double _actualexpensecost;
		private string _projecttype;
		private string _location;
		private int _defaultcalendar;
		private string _wbscode;
		private string _wbsname;
		private string _activitystatus;
		private System.Nullable<double> _originalduration;
		private string _durationtype;
		private string _primaryconstraint_type;
		private System.Nullable<System.DateTime> _primaryconstraint_date;
		private System.Nullable<double> _freefloat;
		private string _floatpath;
		private string _activitycalendar;
		private string _critical;
		private string _activityresources;
		private System.Nullable<decimal> _budgetexpensecost;
		private System.Nullable<decimal> _budgetworkcost;
		private System.Nullable<decimal> _budgetmaterialcost;
		private System.Nullable<decimal> _budgetequipmentcost;
		private System.Nullable<decimal> _budgetcost;
		private System.Nullable<decimal> _atualworkcost;
		private System.Nullable<decimal> _actualequipmentcost;
		private System.Nullable<decimal> _actualcost;
		private System.Nullable<decimal> _atcompletionexpensecost;
		private System.Nullable<decimal> _atcompletionworkcost;
		private System.Nullable<decimal> _atcompletionmaterialcost;
		private System.Nullable<decimal> _atcompletionequipmentcost;
		private System.Nullable<decimal> _atcompletioncost;
		private System.Nullable<decimal> _remainingexpensecost;
		private System.Nullable<decimal> _remainingworkcost;
		private System.Nullable<decimal> _remainingmaterialcost;
		private System.Nullable<decimal> _remainingequipmentcost;
		private System.Nullable<decimal> _remainingcost;
		private System.Nullable<double> _budgetlaborunit;
		private System.Nullable<double> _budgetnonlaborunit;
		private System.Nullable<double> _atcompletionlaborunit;
		private System.Nullable<double> _atcompletionnonlaborunit;
		private System.Nullable<double> _remaininglaborunit;
		private System.Nullable<double> _remainingnonlaborunit;
		private System.Nullable<double> _baselinglaborunit;
		private System.Nullable<double> _baselingnonlaborunit;
		private string _resourceid;
		private string _activitypercentcompletetype;
		private int _taskwbsid;
		private int _taskid;
		private string _projectflagnode;
		private double _completion;
		private double _unitpercentcomplete;
		private double _physicalpercentcomplete;
		private double _schedulepercentcomplete;
		private string _primaryresourcename;
		private string _predecessorlist;
		private string _successorlist;
		private string _projectFileType;
		private string _udf01_type;
		private string _udf02_type;
		private string _udf03_type;
		private string _udf04_type;
		private string _udf05_type;
		private string _udf06_type;
		private string _udf07_type;
		private string _udf08_type;
		private string _udf09_type;
		private string _udf010_type;
		private string _udf01_code;
		private string _udf02_code;
		private string _udf03_code;
		private string _udf04_code;
		private string _udf05_code;
		private string _udf06_code;
		private string _udf07_code;
		private string _udf08_code;
		private string _udf09_code;
		private string _udf010_code;
		private ITransaction _currentTransaction;

		/// <summary>
		/// The pending-task set is per thread. Tasks queued on one thread are not visible to
		/// deferred processing on another.
		/// </summary>
		[ThreadStatic]
		private static Infragistics.Collections.WeakSet<ProjectTask> _pendingTasks;

		/// <summary>
		/// One deferred operation is shared by all tasks on a thread, so pending work from many
		/// tasks is processed together rather than once per task.
		/// </summary>
		[ThreadStatic]
		private static Infragistics.DeferredOperation _sharedDeferredOperation;

		/// <summary>
		/// Every task starts out pointing at the shared default storage instance held by
		/// StorageProps.Info.
		/// </summary>
		private Infragistics.IPropertyStorage<ProjectTask, int> _storage = StorageProps.Info.Instance._defaultStorage;
		/// <summary>
		/// A new task starts as estimated, placeholder, manually scheduled, active and expanded.
		/// The manual start, finish and duration handling above relies on the placeholder state
		/// starting as set.
		/// </summary>
		private InternalFlags _flags = InternalFlags.IsEstimated | InternalFlags.IsPlaceholder | InternalFlags.IsManual | InternalFlags.IsActive | InternalFlags.IsExpanded;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of ProjectTask.
		/// </summary>
		public ProjectTask()
			: base()
		{
		}

		#endregion //Constructor

		#region Overrides

		#region OnHasListenersChanged
		/// <summary>
		/// Invoked when there are any changes detected in subscribing to the INotifyPropertyChanged event.
		/// </summary>
		protected override void OnHasListenersChanged()
		{
			base.OnHasListenersChanged();
		} 
		#endregion //OnHasListenersChanged

		#region OnPropertyChanged
		/// <summary>
		/// Called when a property value changes.
		/// </summary>
		/// <param name="propertyName">A string representing the name of the property.</param>
		protected override void OnPropertyChanged(string propertyName)
		{
			// The switch is case-sensitive and matches exact property names. A name that is not
			// listed, or a null name, reaches only the base notification.
			string nonNullPropName = propertyName;
			switch (nonNullPropName)
			{
				case "Parent":
					// Every parent change marks the outline level for verification, including one
					// made while the task is being repositioned. The level itself is checked later
					// through VerifyOutlineLevel once the task has a project.
					this.SetFlag(ProjectTask.InternalFlags.OutlineLevelNeedsVerification, true);

					// While the RepositioningTask flag is set, a parent change does not move the
					// task to another project, reset its links or trigger a recalculation. Only
					// the outline-level check above is scheduled.
					if (!this.GetFlag(InternalFlags.RepositioningTask))
					{
						// The project a task should belong to is taken from its new parent. A null
						// parent, or a parent that is not in a project, gives null, and the task
						// is then detached from its current project.
						Project newParentProject = _parent != null ? _parent.Project : null;
						Project oldProject = _project;
						// This block runs only when the project actually changes. Re-parenting
						// inside the same project keeps the links and skips both recalculations.
						if (newParentProject != oldProject)
						{
							// Inside this branch oldProject is never null. The two projects differ
							// and newParentProject is null, so oldProject has to hold a value.
							if (newParentProject == null)
							{
								// Clearing Project, cleaning up links and calling Recalculate all
								// happen inside one deferral scope, so the old project is
								// recalculated as a single batch.
								using (oldProject.DeferRecalculate())
								{
									// Project is cleared before the links are examined. Setting it
									// raises "Project", which updates the descendants' project, so
									// by the time links are removed the whole subtree is already
									// detached.
									this.Project = null;
									// While the old project is still loading data, links are not
									// removed now. The task is queued and link verification is
									// requested for after initialization, because the other end of
									// a link may not be loaded yet.
									if (oldProject.IsInitializingData)
									{
										oldProject.AddPendingRemoveLinks(this);
										oldProject.VerifyLinksAfterInitialization = true;
									}
									else
										this.RemoveInvalidLinksRecursive();

									// Recalculate is called while the deferral from the enclosing
									// using block is still open, so the work is queued until that
									// scope is disposed.
									oldProject.Recalculate();
								}
							}
							else
							{
								// Link verification is flagged and the project is assigned inside
								// the new project's deferral scope. Assigning Project raises
								// "Project", which initializes the task and its descendants, and
								// all resulting recalculations are batched.
								using (newParentProject.DeferRecalculate())
								{
									// Link verification is requested before the task joins the
									// project. Links the task already carries are then checked
									// against the new project's tasks.
									ProjectUtilities.SetVerifyLinksAfterInitialization(newParentProject);
                                    this.Project = newParentProject;
									newParentProject.Recalculate();
								}
							}
						}
					}
					break;
				// Order matters here. The subtree's project is updated first, then this task is
				// initialized, and only then is the outline level verified against the project it
				// now belongs to.
				case "Project":
					this.UpdateDescendantProject();
					this.InitializeTask();
					this.VerifyOutlineLevel();
					break;
				// Changing any of the manual start, finish or duration values can change whether
				// the task is still a placeholder. A newly created task starts with IsPlaceholder
				// set.
				case "ManualFinish":
				case "ManualStart":
				case "ManualDuration":
					this.VerifyPlaceholder();
					break;
				// A new outline level is pushed down to the descendants so that their levels stay
				// consistent with this task's level.
				case "OutlineLevel":
					this.UpdateDescendantOutlineLevel();
					break;
			}

			// The base notification is raised after the task-specific handling above. Listeners
			// therefore see the task already moved, initialized or re-leveled.
			base.OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Routes change notifications from this task and from its dependency collections. Changes
		/// to this task's own properties are mirrored into property storage, and link collection
		/// changes are turned into an id-text change plus a recalculation attempt.
		/// </summary>
		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			// Notifications about this task's own properties are marked dirty where needed, and
			// every property is then synchronized to storage.
			if (sender == this)
			{
				string p = property;
				switch (p)
				{
					// The id, the link and resource texts, and the early and late dates all share
					// the single Id pending-change flag. Any one of them marks the same group as
					// dirty.
					case "Id":
					case "PredecessorsIdText":
					case "SuccessorsIdText":
					case "ResourcesText":
					case "EarlyStart":
					case "LateStart":
					case "EarlyFinish":
					case "LateFinish":
						this.AddDirtyPropFlags(ProjectTask.PendingChangeFlags.Id);
						break;
				}

				// Every property raised on this task is passed to storage, not only the ones
				// listed in the switch above.
				ProjectTask.StorageProps.Info.Instance.SyncPropToStorage(this, property);
			}
			else if (sender == _predecessors || sender == _successors)
			{
				// Only collection changes, such as adding or removing a link, are handled. Other
				// notifications from the dependency collections fall through to the base handling
				// only.
				if (extraInfo is NotifyCollectionChangedEventArgs)
				{
					// Link verification is flagged on the task's current project before the id
					// text is refreshed. A null _project is passed through unchanged.
					ProjectUtilities.SetVerifyLinksAfterInitialization(_project);
					// The collection supplies the property name to raise, so a change in
					// predecessors refreshes the predecessor id text and a change in successors
					// refreshes the successor id text.
					this.OnPropertyChanged(((ProjectTaskDependencyCollection)sender).IdTextPropertyName);
					// The recalculation attempt comes after the text notification, so listeners
					// see the new id text before any rescheduling.
					TryRecalculateOnEdit();
				}
			}


			// The base class always receives the notification, whichever branch handled it above.
			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion //OnPropertyChanged

		#endregion //Overrides

		#region Public Properties

		#region ActualDuration

		/// <summary>
		/// Gets or sets a value indicating the actual duration of the task.
		/// </summary>
		/// <value>
		/// A ProjectDuration value.
		/// </value>
		/// <remarks>
		/// <p class="body">A <b>ProjectDuration</b> value must be greater than or equal to zero. Any calculated values less than zero will be set to zero.</p>
		/// <p class="body">For information about retrieving task durations when the duration is set to display  in weeks, see the 'Getting Duration When <b>DurationFormat</b> is &lt;ProjectDurationFormat>' section in the topic <span>Setting Task Properties</span>.</p>
		/// </remarks>
		/// <seealso cref="RemainingDuration"/>
		/// <seealso cref="Duration"/>
		/// <seealso cref="ScheduledDuration"/>
		public ProjectDuration ActualDuration
		{
			get { return _actualDuration; }
			set
			{
				// The value is validated, and possibly adjusted, before it is stored. A negative
				// duration is handled according to the zero-or-greater rule in the remarks.
				this.ValidateDuration("ActualDuration", ref value);
				// SetField stores the value and raises "ActualDuration". That notification goes
				// through OnPropertyChanged and then into storage synchronization.
				this.SetField(ref _actualDuration, value, "ActualDuration");
			}
		}
		#endregion //ActualDuration

		#region ActualFinish

		/// <summary>
		/// Returns or sets the actual finish date of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the actual date value.
		/// </value>
		/// <seealso cref="ActualStart"/>
		public System.Nullable<System.DateTime> ActualFinish
		{
			get { return _actualFinish; }
			set
			{
				// Actual finish is stored exactly as given. No check is made here against
				// ActualStart.
				this.SetField(ref _actualFinish, value, "ActualFinish");
			}
		}

		#endregion //ActualFinish

		#region ProjectName

		/// <summary>
		/// Returns or sets the project name of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the project.
		/// </value>
		public string ProjectName
		{
			get { return _projectName; }
			set
			{
				this.SetField(ref _projectName, value, "ProjectName");
			}
		}

		#endregion //ProjectName

		#region RefId

		/// <summary>
		/// Returns or sets the refid of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string RefId
		{
			get { return _refId; }
			set
			{
				this.SetField(ref _refId, value, "RefId");
			}
		}

		#endregion //RefId

		#region ProjectLastUpdated

		/// <summary>
		/// Returns or sets the ProjectLastUpdated of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> ProjectLastUpdated
		{
			get { return _projectLastUpdated; }
			set
			{
				this.SetField(ref _projectLastUpdated, value, "ProjectLastUpdated");
			}
		}

		#endregion //ProjectLastUpdated

        #region EarlyStartDate

        /// <summary>
        /// Returns or sets the EarlyStartDate of the task.
        /// </summary>
        /// <value>
        /// A value of type nullable DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> EarlyStartDate
        {
            get { return _earlyStartDate; }
            set
            {
                // Stored and announced as given. No check is made against EarlyFinishDate or the
                // scheduling fields.
                this.SetField(ref _earlyStartDate, value, "EarlyStartDate");
            }
        }

        #endregion //EarlyStartDate

		#region UniqueRefID

		/// <summary>
		/// Returns or sets the UniqueRefID of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string UniqueRefID
		{
			get { return _uniqueRefID; }
			set
			{
				this.SetField(ref _uniqueRefID, value, "UniqueRefID");
			}
		}

		#endregion //UniqueRefID

		#region PredecessorTaskIdList

		/// <summary>
		/// Returns or sets the PredecessorTaskIdList of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string PredecessorTaskIdList
		{
			get { return _predecessorTaskIdList; }
			set
			{
				this.SetField(ref _predecessorTaskIdList, value, "PredecessorTaskIdList");
			}
		}

		#endregion //PredecessorTaskIdList

		#region UniqueTaskId

		/// <summary>
		/// Returns or sets the UniqueTaskId of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string UniqueTaskId
		{
			get { return _uniqueTaskId; }
			set
			{
				this.SetField(ref _uniqueTaskId, value, "UniqueTaskId");
			}
		}

		#endregion //UniqueTaskId

		#region ProjDuration

		/// <summary>
		/// Returns or sets the ProjDuration of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public decimal ProjDuration
		{
			get { return _projDuration; }
			set
			{
				// The imported durations are stored as plain decimals. They do not pass through
				// ValidateDuration, so negative values are kept as they are.
				this.SetField(ref _projDuration, value, "ProjDuration");
			}
		}

		#endregion //ProjDuration

		#region ProjActualDuration

		/// <summary>
		/// Returns or sets the ProjActualDuration of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public decimal ProjActualDuration
		{
			get { return _projActualDuration; }
			set
			{
				this.SetField(ref _projActualDuration, value, "ProjActualDuration");
			}
		}

		#endregion //ProjActualDuration
        
		#region ProjectFileType

		/// <summary>
		/// Returns or sets the ProjectFileType of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ProjectFileType
		{
			get { return _projectFileType; }
			set
			{
				this.SetField(ref _projectFileType, value, "ProjectFileType");
			}
		}

		#endregion //ProjectFileType        

		#region ProjRemainingDuration

		/// <summary>
		/// Returns or sets the ProjRemainingDuration of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public decimal ProjRemainingDuration
		{
			get { return _projRemainingDuration; }
			set
			{
				this.SetField(ref _projRemainingDuration, value, "ProjRemainingDuration");
			}
		}

		#endregion //ProjRemainingDuration

		#region ProjGUID

		/// <summary>
		/// Returns or sets the ProjGUID of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ProjGUID
		{
			get { return _projguid; }
			set
			{
				this.SetField(ref _projguid, value, "ProjGUID");
			}
		}

		#endregion //ProjGUID

		#region ProjID

		/// <summary>
		/// Returns or sets the ProjID of the task.
		/// </summary>
		/// <value>
		/// A value of type int representing the task.
		/// </value>
		public int ProjID
		{
			get { return _projid; }
			set
			{
				// SetField raises "ProjID", which is not one of the names handled in
				// OnPropertyChanged. The value only reaches listeners and storage synchronization.
				this.SetField(ref _projid, value, "ProjID");
			}
		}

		#endregion //ProjID

		#region WbsID

		/// <summary>
		/// Returns or sets the WbsID of the task.
		/// </summary>
		/// <value>
		/// A value of type int representing the task.
		/// </value>
		public int WbsID
		{
			get { return _wbsid; }
			set
			{
				// Changing the WBS id has no effect on the parent or the outline level. Only a
				// change of Parent changes the hierarchy.
				this.SetField(ref _wbsid, value, "WbsID");
			}
		}

		#endregion //WbsID

		#region ProjectID

		/// <summary>
		/// Returns or sets the ProjectID of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ProjectID
		{
			get { return _projectid; }
			set
			{
				this.SetField(ref _projectid, value, "ProjectID");
			}
		}

		#endregion //ProjectID

        #region MustFinishBy
        /// <summary>
        /// Returns or sets the MustFinishBy of the task.
        /// </summary>
        /// <value>
        /// A value of type DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> MustFinishBy
        {
            get { return _mustfinishby; }
            set
            {
                this.SetField(ref _mustfinishby, value, "MustFinishBy");
            }
        }

        #endregion //MustFinishBy

        #region AddedBy
        /// <summary>
        /// Returns or sets the AddedBy of the task.
        /// </summary>
        /// <value>
        /// A value of type string representing the task.
        /// </value>
        public string AddedBy
        {
            get { return _addedby; }
            set
            {
                this.SetField(ref _addedby, value, "AddedBy");
            }
        }

        #endregion //AddedBy

        #region DateAdded
        /// <summary>
        /// Returns or sets the DateAdded of the task.
        /// </summary>
        /// <value>
        /// A value of type DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> DateAdded
        {
            get { return _dateadded; }
            set
            {
                this.SetField(ref _dateadded, value, "DateAdded");
            }
        }

        #endregion //DateAdded

        #region LastUpdated
        /// <summary>
        /// Returns or sets the LastUpdated of the task.
        /// </summary>
        /// <value>
        /// A value of type DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> LastUpdated
        {
            get { return _lastupdated; }
            set
            {
                this.SetField(ref _lastupdated, value, "LastUpdated");
            }
        }

        #endregion //LastUpdated

        #region DataDate
        /// <summary>
        /// Returns or sets the DataDate of the task.
        /// </summary>
        /// <value>
        /// A value of type DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> DataDate
        {
            get { return _datadate; }
            set
            {
                this.SetField(ref _datadate, value, "DataDate");
            }
        }

        #endregion //DataDate



		#region OriginalBudget
		/// <summary>
		/// Returns or sets the OriginalBudget of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double OriginalBudget
		{
			get { return _originalbudget; }
			set
			{
				// Budget and cost values are stored without range checks. Zero and negative
				// amounts are kept.
				this.SetField(ref _originalbudget, value, "OriginalBudget");
			}
		}

		#endregion //OriginalBudget

		#region ParentWBS
		/// <summary>
		/// Returns or sets the ParentWBS of the task.
		/// </summary>
		/// <value>
		/// A value of type int representing the task.
		/// </value>
		public int ParentWBS
		{
			get { return _parentwbs; }
			set
			{
				// ParentWBS is a stored number only. Setting it does not change Parent, so the
				// outline and project handling does not run.
				this.SetField(ref _parentwbs, value, "ParentWBS");
			}
		}

		#endregion //ParentWBS

		#region BaselineStartDate
		/// <summary>
		/// Returns or sets the BaselineStartDate of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> BaselineStartDate
		{
			get { return _baselinestartdate; }
			set
			{
				this.SetField(ref _baselinestartdate, value, "BaselineStartDate");
			}
		}

		#endregion //BaselineStartDate

		#region BaselineFinishDate
		/// <summary>
		/// Returns or sets the BaselineFinishDate of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> BaselineFinishDate
		{
			get { return _baselinefinishdate; }
			set
			{
				this.SetField(ref _baselinefinishdate, value, "BaselineFinishDate");
			}
		}

		#endregion //BaselineFinishDate

		#region BaselineDuration
		/// <summary>
		/// Returns or sets the BaselineDuration of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public double BaselineDuration
		{
			get { return _baselineduration; }
			set
			{
				this.SetField(ref _baselineduration, value, "BaselineDuration");
			}
		}

		#endregion //BaselineDuration

		#region TotalFloat
		/// <summary>
		/// Returns or sets the TotalFloat of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public double TotalFloat
		{
			get { return _totalfloat; }
			set
			{
				// The float values are plain doubles. They are independent of the slack fields of
				// type ProjectDuration.
				this.SetField(ref _totalfloat, value, "TotalFloat");
			}
		}

		#endregion //TotalFloat

		#region ActualLaborCost
		/// <summary>
		/// Returns or sets the ActualLaborCost of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualLaborCost
		{
			get { return _actuallaborcost; }
			set
			{
				this.SetField(ref _actuallaborcost, value, "ActualLaborCost");
			}
		}

		#endregion //ActualLaborCost

		#region ActualLaborUnit
		/// <summary>
		/// Returns or sets the ActualLaborUnit of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualLaborUnit
		{
			get { return _actuallaborunit; }
			set
			{
				this.SetField(ref _actuallaborunit, value, "ActualLaborUnit");
			}
		}

		#endregion //ActualLaborUnit

		#region ActualmaterialCost
		/// <summary>
		/// Returns or sets the ActualmaterialCost of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualmaterialCost
		{
			get { return _actualmaterialcost; }
			set
			{
				this.SetField(ref _actualmaterialcost, value, "ActualmaterialCost");
			}
		}

		#endregion //ActualmaterialCost

		#region ActualNonLabourCost
		/// <summary>
		/// Returns or sets the ActualNonLabourCost of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualNonLabourCost
		{
			get { return _actualnonlabourcost; }
			set
			{
				this.SetField(ref _actualnonlabourcost, value, "ActualNonLabourCost");
			}
		}

		#endregion //ActualNonLabourCost

		#region ActualNonLabourUnit
		/// <summary>
		/// Returns or sets the ActualNonLabourUnit of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualNonLabourUnit
		{
			get { return _actualnonlabourunit; }
			set
			{
				this.SetField(ref _actualnonlabourunit, value, "ActualNonLabourUnit");
			}
		}

		#endregion //ActualNonLabourUnit

		#region ActualExpenseCost
		/// <summary>
		/// Returns or sets the ActualExpenseCost of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public double ActualExpenseCost
		{
			get { return _actualexpensecost; }
			set
			{
				this.SetField(ref _actualexpensecost, value, "ActualExpenseCost");
			}
		}

		#endregion //ActualExpenseCost

		#region ProjectType
		/// <summary>
		/// Returns or sets the ProjectType of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ProjectType
		{
			get { return _projecttype; }
			set
			{
				this.SetField(ref _projecttype, value, "ProjectType");
			}
		}

		#endregion //ProjectType

		#region Location
		/// <summary>
		/// Returns or sets the Location of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string Location
		{
			get { return _location; }
			set
			{
				this.SetField(ref _location, value, "Location");
			}
		}

		#endregion //Location

		#region DefaultCalendar
		/// <summary>
		/// Returns or sets the DefaultCalendar of the task.
		/// </summary>
		/// <value>
		/// A value of type int representing the task.
		/// </value>
		public int DefaultCalendar
		{
			get { return _defaultcalendar; }
			set
			{
				this.SetField(ref _defaultcalendar, value, "DefaultCalendar");
			}
		}

		#endregion //DefaultCalendar

		#region WBSCode
		/// <summary>
		/// Returns or sets the WBSCode of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string WBSCode
		{
			get { return _wbscode; }
			set
			{
				this.SetField(ref _wbscode, value, "WBSCode");
			}
		}

		#endregion //WBSCode

		#region WBSName
		/// <summary>
		/// Returns or sets the WBSName of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string WBSName
		{
			get { return _wbsname; }
			set
			{
				this.SetField(ref _wbsname, value, "WBSName");
			}
		}

		#endregion //WBSName

		#region ActivityStatus
		/// <summary>
		/// Returns or sets the ActivityStatus of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ActivityStatus
		{
			get { return _activitystatus; }
			set
			{
				this.SetField(ref _activitystatus, value, "ActivityStatus");
			}
		}

		#endregion //ActivityStatus

		#region OriginalDuration
		/// <summary>
		/// Returns or sets the OriginalDuration of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public System.Nullable<double> OriginalDuration
		{
			get { return _originalduration; }
			set
			{
				// Null means no original duration was supplied. The value is stored as given and
				// does not affect the ProjectDuration values.
				this.SetField(ref _originalduration, value, "OriginalDuration");
			}
		}

		#endregion //OriginalDuration

		#region DurationType
		/// <summary>
		/// Returns or sets the DurationType of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string DurationType
		{
			get { return _durationtype; }
			set
			{
				this.SetField(ref _durationtype, value, "DurationType");
			}
		}

		#endregion //DurationType

		#region PrimaryConstraint_Type
		/// <summary>
		/// Returns or sets the PrimaryConstraint_Type of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string PrimaryConstraint_Type
		{
			get { return _primaryconstraint_type; }
			set
			{
				this.SetField(ref _primaryconstraint_type, value, "PrimaryConstraint_Type");
			}
		}

		#endregion //PrimaryConstraint_Type

		#region PrimaryConstraint_Date
		/// <summary>
		/// Returns or sets the PrimaryConstraint_Date of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> PrimaryConstraint_Date
		{
			get { return _primaryconstraint_date; }
			set
			{
				// The imported constraint date is stored separately and does not change
				// ConstraintDate or ConstraintType.
				this.SetField(ref _primaryconstraint_date, value, "PrimaryConstraint_Date");
			}
		}

		#endregion //PrimaryConstraint_Date

		#region FreeFloat
		/// <summary>
		/// Returns or sets the FreeFloat of the task.
		/// </summary>
		/// <value>
		/// A value of duration.
		/// </value>
		public System.Nullable<double> FreeFloat
		{
			get { return _freefloat; }
			set
			{
				this.SetField(ref _freefloat, value, "FreeFloat");
			}
		}

		#endregion //FreeFloat

		#region FloatPath
		/// <summary>
		/// Returns or sets the FloatPath of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string FloatPath
		{
			get { return _floatpath; }
			set
			{
				this.SetField(ref _floatpath, value, "FloatPath");
			}
		}

		#endregion //FloatPath

		#region ActivityCalendar
		/// <summary>
		/// Returns or sets the ActivityCalendar of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ActivityCalendar
		{
			get { return _activitycalendar; }
			set
			{
				this.SetField(ref _activitycalendar, value, "ActivityCalendar");
			}
		}

		#endregion //ActivityCalendar

		#region Critical
		/// <summary>
		/// Returns or sets the Critical of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string Critical
		{
			get { return _critical; }
			set
			{
				// Critical is stored as free text. It is not derived from slack or float.
				this.SetField(ref _critical, value, "Critical");
			}
		}

		#endregion //Critical

		#region ActivityResources
		/// <summary>
		/// Returns or sets the ActivityResources of the task.
		/// </summary>
		/// <value>
		/// A value of type string representing the task.
		/// </value>
		public string ActivityResources
		{
			get { return _activityresources; }
			set
			{
				this.SetField(ref _activityresources, value, "ActivityResources");
			}
		}

		#endregion //ActivityResources       

		#region BudgetExpenseCost
		/// <summary>
		/// Returns or sets the BudgetExpenseCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> BudgetExpenseCost
		{
			get { return _budgetexpensecost; }
			set
			{
				// The nullable budget and cost values keep null distinct from zero, so an absent
				// amount is never treated as a zero cost.
				this.SetField(ref _budgetexpensecost, value, "BudgetExpenseCost");
			}
		}

		#endregion //BudgetExpenseCost

		#region BudgetWorkCost
		/// <summary>
		/// Returns or sets the BudgetWorkCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> BudgetWorkCost
		{
			get { return _budgetworkcost; }
			set
			{
				this.SetField(ref _budgetworkcost, value, "BudgetWorkCost");
			}
		}

		#endregion //BudgetWorkCost

		#region BudgetMaterialCost
		/// <summary>
		/// Returns or sets the BudgetMaterialCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> BudgetMaterialCost
		{
			get { return _budgetmaterialcost; }
			set
			{
				this.SetField(ref _budgetmaterialcost, value, "BudgetMaterialCost");
			}
		}

		#endregion //BudgetMaterialCost

		#region BudgetEquipmentCost
		/// <summary>
		/// Returns or sets the BudgetEquipmentCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> BudgetEquipmentCost
		{
			get { return _budgetequipmentcost; }
			set
			{
				this.SetField(ref _budgetequipmentcost, value, "BudgetEquipmentCost");
			}
		}

		#endregion //BudgetEquipmentCost

		#region BudgetCost
		/// <summary>
		/// Returns or sets the BudgetCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> BudgetCost
		{
			get { return _budgetcost; }
			set
			{
				this.SetField(ref _budgetcost, value, "BudgetCost");
			}
		}

		#endregion //BudgetCost

		#region AtualWorkCost
		/// <summary>
		/// Returns or sets the AtualWorkCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtualWorkCost
		{
			get { return _atualworkcost; }
			set
			{
				// The property name is raised in exactly this spelling, so bindings have to use
				// "AtualWorkCost".
				this.SetField(ref _atualworkcost, value, "AtualWorkCost");
			}
		}

		#endregion //AtualWorkCost

		#region ActualEquipmentCost
		/// <summary>
		/// Returns or sets the ActualEquipmentCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> ActualEquipmentCost
		{
			get { return _actualequipmentcost; }
			set
			{
				this.SetField(ref _actualequipmentcost, value, "ActualEquipmentCost");
			}
		}

		#endregion //ActualEquipmentCost

		#region ActualCost
		/// <summary>
		/// Returns or sets the ActualCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> ActualCost
		{
			get { return _actualcost; }
			set
			{
				this.SetField(ref _actualcost, value, "ActualCost");
			}
		}

		#endregion //ActualCost

		#region AtCompletionExpenseCost
		/// <summary>
		/// Returns or sets the AtCompletionExpenseCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtCompletionExpenseCost
		{
			get { return _atcompletionexpensecost; }
			set
			{
				this.SetField(ref _atcompletionexpensecost, value, "AtCompletionExpenseCost");
			}
		}

		#endregion //AtCompletionExpenseCost

		#region AtCompletionWorkCost
		/// <summary>
		/// Returns or sets the AtCompletionWorkCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtCompletionWorkCost
		{
			get { return _atcompletionworkcost; }
			set
			{
				this.SetField(ref _atcompletionworkcost, value, "AtCompletionWorkCost");
			}
		}

		#endregion //AtCompletionWorkCost

		#region AtCompletionMaterialCost
		/// <summary>
		/// Returns or sets the AtCompletionMaterialCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtCompletionMaterialCost
		{
			get { return _atcompletionmaterialcost; }
			set
			{
				this.SetField(ref _atcompletionmaterialcost, value, "AtCompletionMaterialCost");
			}
		}

		#endregion //AtCompletionMaterialCost

		#region AtCompletionEquipmentCost
		/// <summary>
		/// Returns or sets the AtCompletionEquipmentCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtCompletionEquipmentCost
		{
			get { return _atcompletionequipmentcost; }
			set
			{
				this.SetField(ref _atcompletionequipmentcost, value, "AtCompletionEquipmentCost");
			}
		}

		#endregion //AtCompletionEquipmentCost

		#region AtCompletionCost
		/// <summary>
		/// Returns or sets the AtCompletionCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> AtCompletionCost
		{
			get { return _atcompletioncost; }
			set
			{
				this.SetField(ref _atcompletioncost, value, "AtCompletionCost");
			}
		}

		#endregion //AtCompletionCost

		#region RemainingExpenseCost
		/// <summary>
		/// Returns or sets the RemainingExpenseCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> RemainingExpenseCost
		{
			get { return _remainingexpensecost; }
			set
			{
				this.SetField(ref _remainingexpensecost, value, "RemainingExpenseCost");
			}
		}

		#endregion //RemainingExpenseCost

		#region RemainingWorkCost
		/// <summary>
		/// Returns or sets the RemainingWorkCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> RemainingWorkCost
		{
			get { return _remainingworkcost; }
			set
			{
				this.SetField(ref _remainingworkcost, value, "RemainingWorkCost");
			}
		}

		#endregion //RemainingWorkCost

		#region RemainingMaterialCost
		/// <summary>
		/// Returns or sets the RemainingMaterialCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> RemainingMaterialCost
		{
			get { return _remainingmaterialcost; }
			set
			{
				this.SetField(ref _remainingmaterialcost, value, "RemainingMaterialCost");
			}
		}

		#endregion //RemainingMaterialCost

		#region RemainingEquipmentCost
		/// <summary>
		/// Returns or sets the RemainingEquipmentCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> RemainingEquipmentCost
		{
			get { return _remainingequipmentcost; }
			set
			{
				this.SetField(ref _remainingequipmentcost, value, "RemainingEquipmentCost");
			}
		}

		#endregion //RemainingEquipmentCost

		#region RemainingCost
		/// <summary>
		/// Returns or sets the RemainingCost of the task.
		/// </summary>
		/// <value>
		/// A value of type decimal representing the task.
		/// </value>
		public System.Nullable<decimal> RemainingCost
		{
			get { return _remainingcost; }
			set
			{
				this.SetField(ref _remainingcost, value, "RemainingCost");
			}
		}

		#endregion //RemainingCost

		#region BudgetLaborUnit
		/// <summary>
		/// Returns or sets the BudgetLaborUnit of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public System.Nullable<double> BudgetLaborUnit
		{
			get { return _budgetlaborunit; }
			set
			{
				// The nullable unit values keep null distinct from zero, just like the nullable
				// cost values.
				this.SetField(ref _budgetlaborunit, value, "BudgetLaborUnit");
			}
		}

		#endregion //BudgetLaborUnit

		#region BudgetNonlaborUnit
		/// <summary>
		/// Returns or sets the BudgetNonlaborUnit of the task.
		/// </summary>
		/// <value>
		/// A value of type double representing the task.
		/// </value>
		public System.Nullable<double> BudgetNonlaborUnit
		{
			get { return _budgetnonlaborunit; }
			set
			{
				this.SetField(ref _budgetnonlaborunit, value, "BudgetNonlaborUnit");
			}
		}

		#endregion //BudgetNonlaborUnit

        #region EarlyFinishDate

        /// <summary>
        /// Returns or sets the EarlyFinishDate of the task.
        /// </summary>
        /// <value>
        /// A value of type nullable DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> EarlyFinishDate
        {
            get { return _earlyFinishDate; }
            set
            {
                // Stored independently of EarlyFinish. The "EarlyFinish" notification marks the Id
                // group as dirty, but this one does not.
                this.SetField(ref _earlyFinishDate, value, "EarlyFinishDate");
            }
        }

        #endregion //EarlyFinishDate

        #region LateStartDate

        /// <summary>
        /// Returns or sets the LateStartDate of the task.
        /// </summary>
        /// <value>
        /// A value of type nullable DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> LateStartDate
        {
            get { return _lateStartDate; }
            set
            {
                // The "LateStart" name marks the Id group as dirty. "LateStartDate" is a separate
                // property and only raises its own notification.
                this.SetField(ref _lateStartDate, value, "LateStartDate");
            }
        }

        #endregion //LateStartDate

        #region LateFinishDate

        /// <summary>
        /// Returns or sets the LateFinishDate of the task.
        /// </summary>
        /// <value>
        /// A value of type nullable DateTime representing the task.
        /// </value>
        public System.Nullable<System.DateTime> LateFinishDate
        {
            get { return _lateFinishDate; }
            set
            {
                this.SetField(ref _lateFinishDate, value, "LateFinishDate");
            }
        }

	    #endregion //LateFinishDate
        
		#region ActualStartModified
		/// <summary>
		/// Returns or sets the ActualStartModified of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> ActualStartModified
		{
			get { return _actualStartModified; }
			set
			{
				// Stored as given. Setting it never changes ActualStart or ActualFinish.
				this.SetField(ref _actualStartModified, value, "ActualStartModified");
			}
		}
		#endregion //ActualStartModified

		#region ActualFinishModified
		/// <summary>
		/// Returns or sets the ActualFinishModified of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> ActualFinishModified
		{
			get { return _actualFinishModified; }
			set
			{
				this.SetField(ref _actualFinishModified, value, "ActualFinishModified");
			}
		}
		#endregion //ActualFinishModified

		#region ActivityFinishDate
		/// <summary>
		/// Returns or sets the ActivityFinishDate of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> ActivityFinishDate
		{
			get { return _activityFinishDate; }
			set
			{
				// Stored as given. The activity dates do not feed the scheduled start or finish.
				this.SetField(ref _activityFinishDate, value, "ActivityFinishDate");
			}
		}
		#endregion //ActivityFinishDate

		#region ActivityStartDate
		/// <summary>
		/// Returns or sets the ActivityStartDate of the task.
		/// </summary>
		/// <value>
		/// A value of type DateTime representing the task.
		/// </value>
		public System.Nullable<System.DateTime> ActivityStartDate
		{
			get { return _activityStartDate; }
			set
			{
				this.SetField(ref _activityStartDate, value, "ActivityStartDate");
			}
		}
		#endregion //ActivityStartDate
		#endregion //Public Properties
	}
}
