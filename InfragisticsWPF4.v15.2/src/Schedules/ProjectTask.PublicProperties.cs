using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents an item in the <see cref="XamGantt"/> Schedules Area.
	/// </summary>
    public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
	{
		#region Public Properties
		/// <summary>
		/// Gets or sets a task's estimated cost to date to complete the task.
		/// This property is compatible with Asta Powerproject v. 6, 8, 9 &amp; 10 and
		/// Primavera (various).
		/// </summary>
		/// <seealso cref="AtCompletionNonlaborUnit"/>
		public Nullable<double> AtCompletionLaborUnit
		{
			get { return _atcompletionlaborunit; }
			set { this.SetField(ref _atcompletionlaborunit, value, "AtCompletionLaborUnit"); }
		}

		/// <summary>
		/// Gets or sets a task's estimated fixed cost to
		/// date to complete the task. Compatible with Asta Powerproject
		/// v. 6, 8, 9 &amp; 10 and Primavera (various).
		/// </summary>
		/// <seealso cref="AtCompletionLaborUnit"/>
		public Nullable<double> AtCompletionNonlaborUnit
		{
			get { return _atcompletionnonlaborunit; }
			set { this.SetField(ref _atcompletionnonlaborunit, value, "AtCompletionNonlaborUnit"); }
		}
		
		/// <summary>
		/// Gets or sets the estimated labor cost to complete the work.
		/// </summary>
		public Nullable<double> RemainingLaborUnit
		{
			get { return _remaininglaborunit; }
			set { this.SetField(ref _remaininglaborunit, value, "RemainingLaborUnit"); }
		}

		/// <summary>
		/// Gets or sets the estimated fixed cost to
		/// complete the work.
		/// </summary>
		/// <seealso cref="RemainingLaborUnit"/>
		public Nullable<double> RemainingNonlaborUnit
		{
			get { return _remainingnonlaborunit; }
			set { this.SetField(ref _remainingnonlaborunit, value, "RemainingNonlaborUnit"); }
		}
	
		/// <summary>
		/// Gets or sets the estimated labor cost to complete
		/// the work.
		/// </summary>
		public Nullable<double> BaselingLaborUnit
		{
			get { return _baselinglaborunit; }
			set { this.SetField(ref _baselinglaborunit, value, "BaselingLaborUnit"); }
		}

		/// <summary>
		/// Gets or sets the estimated fixed cost of work to
		/// complete the work.
		/// </summary>
		public Nullable<double> BaselingNonlaborUnit
		{
			get { return _baselingnonlaborunit; }
			set { this.SetField(ref _baselingnonlaborunit, value, "BaselingNonlaborUnit"); }
		}
		
		/// <summary>
		/// Gets or sets the id of the resource associated with the task.
		/// </summary>
		public string ResourceID
		{
			get { return _resourceid; }
			set { this.SetField(ref _resourceid, value, "ResourceID"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the activity percent complete type. This is
		/// used by Asta Powerproject v9 and v10.
		/// </summary>
		public string ActivityPercentCompleteType
		{
			get { return _activitypercentcompletetype; }
			set { this.SetField(ref _activitypercentcompletetype, value, "ActivityPercentCompleteType"); }
		}

		/// <summary>
		/// Gets or sets a numeric value associated with the task.
		/// </summary>
		public int TaskWbsId
		{
			get { return _taskwbsid; }
			set { this.SetField(ref _taskwbsid, value, "TaskWbsId"); }
		}

		/// <summary>
		/// Gets or sets a numeric value that identifies the task.
		/// </summary>
		public int TaskId
		{
			get { return _taskid; }
			set { this.SetField(ref _taskid, value, "TaskId"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the type of task.
		/// </summary>
		public string ProjectFlagNode
		{
			get { return _projectflagnode; }
			set { this.SetField(ref _projectflagnode, value, "ProjectFlagNode"); }
		}

		/// <summary>
		/// Gets or sets a task's percent complete.
		/// Compatible with Primavera (various), Artemis, Asta Powerproject v. 6, 8, 9, 10, &amp; 11.		
		/// </summary>
		/// <seealso cref="PhysicalPercentComplete"/>
		/// <seealso cref="PercentComplete"/>
		public double Completion
		{
			get { return _completion; }
			set { this.SetField(ref _completion, value, "Completion"); }
		}

		/// <summary>
		/// Gets or sets the percentage of work completed to date for this task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		/// <seealso cref="Completion"/>
		/// <seealso cref="PhysicalPercentComplete"/>
		/// <seealso cref="ActivityPercentCompleteType"/>
		/// <seealso cref="SchedulePercentComplete"/>
		public double UnitPercentComplete
		{
			get { return _unitpercentcomplete; }
			set { this.SetField(ref _unitpercentcomplete, value, "UnitPercentComplete"); }
		}

		/// <summary>
		/// Gets or sets the percentage of the task duration completed.
		/// This property is compatible with Primavera version P6. Artemis, Asta Powerproject
		/// v. 8, 9, 10, &amp; 11.
		/// </summary>
		/// <seealso cref="Completion"/>
		/// <seealso cref="UnitPercentComplete"/>
		/// <seealso cref="ActivityPercentCompleteType"/>
		public double PhysicalPercentComplete
		{
			get { return _physicalpercentcomplete; }
			set { this.SetField(ref _physicalpercentcomplete, value, "PhysicalPercentComplete"); }
		}
	
		/// <summary>
		/// Gets or sets the schedule percent complete of the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public double SchedulePercentComplete
		{
			get { return _schedulepercentcomplete; }
			set { this.SetField(ref _schedulepercentcomplete, value, "SchedulePercentComplete"); }
		}
		/// <summary>
		/// Gets or sets the name of the primary resource to complete the work.
		/// </summary>
		public string PrimaryResourceName
		{
			get { return _primaryresourcename; }
			set { this.SetField(ref _primaryresourcename, value, "PrimaryResourceName"); }
		}

		/// <summary>
		/// Gets or sets a comma separated list of predecessors.
		/// </summary>
		/// <seealso cref="Predecessors"/>
		/// <seealso cref="SuccessorList"/>
		public string PredecessorList
		{
			get { return _predecessorlist; }
			set { this.SetField(ref _predecessorlist, value, "PredecessorList"); }
		}

		/// <summary>
		/// Gets or sets a comma separated list of successors.
		/// </summary>
		/// <seealso cref="Predecessors"/>
		/// <seealso cref="PredecessorList"/>
		public string SuccessorList
		{
			get { return _successorlist; }
			set { this.SetField(ref _successorlist, value, "SuccessorList"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF01_CODE
		{
			get { return _udf01_code; }
			set { this.SetField(ref _udf01_code, value, "UDF01_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF02_CODE
		{
			get { return _udf02_code; }
			set { this.SetField(ref _udf02_code, value, "UDF02_CODE"); }
		}
	
		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF03_CODE
		{
			get { return _udf03_code; }
			set { this.SetField(ref _udf03_code, value, "UDF03_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF04_CODE
		{
			get { return _udf04_code; }
			set { this.SetField(ref _udf04_code, value, "UDF04_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF05_CODE
		{
			get { return _udf05_code; }
			set { this.SetField(ref _udf05_code, value, "UDF05_CODE"); }
		}
	
		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF06_CODE
		{
			get { return _udf06_code; }
			set { this.SetField(ref _udf06_code, value, "UDF06_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF07_CODE
		{
			get { return _udf07_code; }
			set { this.SetField(ref _udf07_code, value, "UDF07_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF08_CODE
		{
			get { return _udf08_code; }
			set { this.SetField(ref _udf08_code, value, "UDF08_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF09_CODE
		{
			get { return _udf09_code; }
			set { this.SetField(ref _udf09_code, value, "UDF09_CODE"); }
		}

		/// <summary>
		/// Gets or sets a string associated with the task.
		/// This property is compatible with Primavera version P6.
		/// </summary>
		public string UDF010_CODE
		{
			get { return _udf010_code; }
			set { this.SetField(ref _udf010_code, value, "UDF010_CODE"); }
		}
		
		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF01_TYPE
		{
			get { return _udf01_type; }
			set { this.SetField(ref _udf01_type, value, "UDF01_TYPE"); }
		}
		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF02_TYPE
		{
			get { return _udf02_type; }
			set { this.SetField(ref _udf02_type, value, "UDF02_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF03_TYPE
		{
			get { return _udf03_type; }
			set { this.SetField(ref _udf03_type, value, "UDF03_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF04_TYPE
		{
			get { return _udf04_type; }
			set { this.SetField(ref _udf04_type, value, "UDF04_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF05_TYPE
		{
			get { return _udf05_type; }
			set { this.SetField(ref _udf05_type, value, "UDF05_TYPE"); }
		}
	
		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF06_TYPE
		{
			get { return _udf06_type; }
			set { this.SetField(ref _udf06_type, value, "UDF06_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF07_TYPE
		{
			get { return _udf07_type; }
			set { this.SetField(ref _udf07_type, value, "UDF07_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF08_TYPE
		{
			get { return _udf08_type; }
			set { this.SetField(ref _udf08_type, value, "UDF08_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF09_TYPE
		{
			get { return _udf09_type; }
			set { this.SetField(ref _udf09_type, value, "UDF09_TYPE"); }
		}

		/// <summary>
		/// Gets or sets a string indicating the data type of the User Data Field(UDF)
		/// </summary>
		public string UDF010_TYPE
		{
			get { return _udf010_type; }
			set { this.SetField(ref _udf010_type, value, "UDF010_TYPE"); }
		}

		/// <summary>
		/// Gets or sets the actual start date/time of the task.
		/// </summary>
		public Nullable<DateTime> ActualStart
		{
			get { return _actualStart; }
			set { this.SetField(ref _actualStart, value, "ActualStart"); }
		}

		/// <summary>
		/// Gets the scheduled finish of this task taking into account the 
		/// calculation options.
		/// <seealso cref="EarlyFinish"/>
		/// <seealso cref="LateFinish"/>
		/// <seealso cref="ScheduledFinish"/>
		/// </summary>
		public Nullable<DateTime> CalculatedFinish
		{
			get { return _calculatedFinish; }
			internal set { this.SetField(ref _calculatedFinish, value, "CalculatedFinish"); }
		}

		/// <summary>
		/// Returns the calculated start date of the task taking into account the
		/// calculation options.
		/// <seealso cref="EarlyStart"/>
		/// <seealso cref="LateStart"/>
		/// <seealso cref="ScheduledStart"/>
		/// </summary>
		public Nullable<DateTime> CalculatedStart
		{
			get { return _calculatedStart; }
			internal set { this.SetField(ref _calculatedStart, value, "CalculatedStart"); }
		}

		/// <summary>
		/// Gets or sets the date the task is completed through.
		/// </summary>
		public Nullable<DateTime> CompleteThrough
		{
			get { return _completeThrough; }
			internal set { this.SetField(ref _completeThrough, value, "CompleteThrough"); }
		}

		/// <summary>
		/// Gets or sets the constraint date.
		/// </summary>
		/// <seealso cref="ConstraintType"/>
		[DefaultValue(null)]
		public Nullable<DateTime> ConstraintDate
		{
			get { return _constraintDate; }
			set
			{
				// Changing the constraint date throws for a manual task via ThrowIfManual, but
				// only when the value actually differs and the set did not come from inside the
				// task (IsPropertyBeingSetInternally). Assigning the same date, or setting it
				// internally, never throws.
				if (ConstraintDate != value && !GetFlag(InternalFlags.IsPropertyBeingSetInternally))
					ThrowIfManual("ConstraintDate");

				this.SetField(ref _constraintDate, value, "ConstraintDate");
			}
		}

		/// <summary>
		/// Gets or sets the constraint type.
		/// </summary>
		/// <seealso cref="ConstraintDate"/>
		public ProjectTaskConstraintType ConstraintType
		{
			get { return _constraintType; }
			set { this.SetConstraintTypeInternal(value, this.GetFlag(InternalFlags.IsPropertyBeingSetInternally)); }
		}

		// Used when loading the data so we don't have to
		// continually check the IsPropertyBeingSetInternally
		internal void SetConstraintTypeInternal(ProjectTaskConstraintType value, bool isCalledInternally = true)
		{
			// The manual-task check is skipped when the value is unchanged or the call is
			// internal. Loading code passes isCalledInternally = true, so it can set the type on a
			// manual task without throwing.
			if (this.ConstraintType != value && !isCalledInternally)
				this.ThrowIfManual("ConstraintType");

			// Keep track if the constraint type has been set
			this.SetFlag(InternalFlags.ConstraintTypeHasBeenSet, true);
	
			this.SetField(ref _constraintType, value, "ConstraintType");
		}

		/// <summary>
		/// Gets or sets a value underlying object of this Project Task instance. This is useful if the Project Task instance was 
		/// created as a dummy placeholder or was created when using a field mapping to another object.
		/// </summary>
		public object DataItem
		{
			get
			{
				// When the stored item is an IdToken, the token is unwrapped and its DataItem
				// returned. Callers therefore never see the token itself.
				if (_dataItem is ViewItemManager<ProjectTask>.IdToken)
				{
					ViewItemManager<ProjectTask>.IdToken token = (ViewItemManager<ProjectTask>.IdToken)_dataItem;
					return token.DataItem;

				}
				return this._dataItem;
			}
			set
			{
				this.SetDataItemHelper(value, true);
			}
		}

		/// <summary>
		/// Gets or sets a deadline for the task for performance evaluation purposes.
		/// </summary>
		[DefaultValue(null)]
		public Nullable<DateTime> Deadline
		{
			get { return _deadline; }
			set
			{
				this.SetField(ref _deadline, value, "Deadline");
			}
		}

		/// <summary>
		/// Gets or sets the duration for this task in a manual scheduled project.
		/// </summary>
		public Nullable<TimeSpan> Duration
		{
			get { return _manualDuration.Duration; }
			// The new duration keeps the current DurationFormat and IsEstimated. Going through
			// ManualDuration applies its validation and raises its extra change notifications; a
			// null value is passed to ProjectDuration.Create unchanged.
			set { ManualDuration = (ManualProjectDuration)ProjectDuration.Create(value, DurationFormat, IsEstimated); }
		}

		/// <summary>
		/// Gets or sets the format of <see cref="Duration"/>, <see cref="RemainingDuration"/>, or <see cref="ManualDuration"/>
		/// when written to a project file.
		/// </summary>
		public ProjectDurationFormat DurationFormat
		{
			get { return _durationFormat; }
			set { this.SetField(ref _durationFormat, value, "DurationFormat"); }
		}

		/// <summary>
		/// Gets or sets the displayed duation for this task in a manual scheduled project.
		/// </summary>
		public string DurationText
		{
			get { return _manualDuration.Text; }
			set
			{
				// Setting the same text is ignored, so no new ManualProjectDuration is built and
				// no notification is raised.
				if (this.DurationText != value)
					this.ManualDuration = new ManualProjectDuration(value);
			}
		}

		/// <summary>
		/// Gets the early finish date of the task (<see cref="ProjectTask.CalculatedFinish"/> 
		/// might be different depending on calculation options). For 
		/// estimation purposes only. This date is calculated exclusively 
		/// by the XamGantt's calculation engine (regardless of the 
		/// original project method of obtaining the value) by a variety of 
		/// factors including earliest task start date, task duration, and 
		/// task calendars. 
		/// </summary>
		public Nullable<DateTime> EarlyFinish
		{
			get { return _earlyFinish; }
			internal set { this.SetField(ref _earlyFinish, value, "EarlyFinish"); }
		}

		/// <summary>
		/// Gets the early start of the task (<see cref="ProjectTask.CalculatedStart"/> 
		/// might be different depending on calculation options). For estimation 
		/// purposes only. This date is calculated exclusively 
		/// by the XamGantt's calculation engine (regardless of the 
		/// original project method of obtaining the value) by a variety of 
		/// factors including earliest task start date, task duration, and 
		/// task calendars. 
		/// </summary>
		public Nullable<DateTime> EarlyStart
		{
			get { return _earlyStart; }
			internal set { this.SetField(ref _earlyStart, value, "EarlyStart"); }
		}

		/// <summary>
		/// Gets or sets the finish date for this task in a manual scheduled project.
		/// </summary>
		public Nullable<DateTime> Finish
		{
			get { return _manualFinish.Value; }
			set
			{
				// Equal values are skipped so the conversion and ManualFinish's text validation
				// only run on a real change.
				if (this.Finish != value)
					this.ManualFinish = (ManualDateTime)value;
			}
		}

		/// <summary>
		/// Gets the duration of the free slack within the Finish of a task before the Early Start of the successor.
		/// Free Slack is equal to the smallest Start Slack of the successors.
		/// </summary>
		public ProjectDuration FinishSlack
		{
			get { return _finishSlack; }
			internal set { this.SetField(ref _finishSlack, value, "FinishSlack"); }
		}

		/// <summary>
		/// Gets or sets the displayed duation for this task in a manual scheduled project.
		/// </summary>
		public string FinishText
		{
			get { return _manualFinish.Text; }
			set
			{
				if (this.FinishText != value)
					this.ManualFinish = new ManualDateTime(value);
			}
		}
		/// <summary>
		/// Gets the free slack of the selected task's duration; which is the lag before all successors must be rescheduled.
		/// </summary>
		public ProjectDuration FreeSlack
		{
			get { return _freeSlack; }
			internal set { this.SetField(ref _freeSlack, value, "FreeSlack"); }
		}

		/// <summary>
		/// Gets the task id of this instance.
		/// </summary>
		public int Id 
		{ 
			get { return _id; }
			internal set { this.SetField(ref _id, value, "Id"); }
		}

		/// <summary>
		/// Gets the index of the instance.
		/// </summary>
		public int Index 
		{ 
			get 
			{ 
				// The index is verified before it is returned, so callers see a current value even
				// if the stored one may be out of date.
				this.VerifyIndex(); 
				return _index; 
			}
			internal set { this.SetField(ref _index, value, "Index"); }
		}

		/// <summary>
		/// Returns or sets whether this task is activated. This 
		/// property is supported for Asta Powerproject v. 8 and 9.
		/// </summary>
		[DefaultValue(true)]
		public bool IsActive 
		{ 
			get { return this.GetFlag(InternalFlags.IsActive); }
			set { this.SetActive(value, true); }
		}

		/// <summary>
		/// Returns or sets whether this task's bar should be hidden in the Assigned Tasks rows of any Iinkable GridView.
		/// This property is compatible with Primavera version P5. 
		/// </summary>
		public bool IsBarHidden
		{
			get { return GetFlag(InternalFlags.IsBarHidden); }
			set { this.SetNotificationFlag(InternalFlags.IsBarHidden, value); }
		}

		/// <summary>
		/// Gets whether this task is critical.
		/// </summary>
		public bool IsCritical
		{
			get { return this.GetFlag(InternalFlags.IsCritical); }
			internal set { this.SetNotificationFlag(InternalFlags.IsCritical, value); }
		}

		/// <summary>
		/// Gets or sets whether this task has been estimated (e.g. by Asta PowerProject v.6).
		/// </summary>
		public bool IsEstimated
		{
			get { return this.GetFlag(InternalFlags.IsEstimated); }
			set 
			{ 
				// The HasBeenSet marker is raised even when the value does not change. It records
				// that the property was assigned at all.
				this.SetNotificationFlag(InternalFlags.IsEstimated, value);
				// Keep track if this property gets set
				this.IsEstimatedHasBeenSet = true;
			}
		}

		/// <summary>
		/// Gets or sets whether this task is expanded.
		/// </summary>
		[DefaultValue(true)]
		public bool IsExpanded 
		{ 
			get { return this.GetFlag(InternalFlags.IsExpanded); }
			set
			{
				// An unchanged value returns early, so no expanding/collapsing events fire for a
				// no-op.
				if (value == this.IsExpanded)
					return;

				// Fire before/after events
				Project project = this.Project;
				// Events only fire when the task belongs to a project and ShouldFireEvents allows
				// it. Otherwise the flag changes silently and nothing can cancel it.
				if (project != null && this.ShouldFireEvents)
				{
					CancellableEventArgs e;
					if (value)
					{
						var eArgs = new ProjectTaskExpandingEventArgs(this);
						e = eArgs;
						project.OnTaskExpanding(eArgs);
					}
					else
					{
						var eArgs = new ProjectTaskCollapsingEventArgs(this);
						e = eArgs;
						project.OnTaskCollapsing(eArgs);
					}

					// A handler that sets Cancel leaves the flag as it was, and the matching
					// Expanded/Collapsed event is not raised.
					if (e.Cancel)
						return;
				}

				// The flag is set between the cancellable event and the after-event, so handlers
				// of the after-event see the new state.
				this.SetNotificationFlag(InternalFlags.IsExpanded, value);

				// Fire before/after events
				if (project != null && this.ShouldFireEvents)
				{
					if (value)
						project.OnTaskExpanded(new ProjectTaskExpandedEventArgs(this));
					else
						project.OnTaskCollapsed(new ProjectTaskCollapsedEventArgs(this));
				}
			}
		}

		/// <summary>
		/// Gets or sets whether scheduling is manual or automatic.
		/// </summary>
		[DefaultValue(true)]
		public bool IsManual 
		{ 
			get { return this.GetFlag(InternalFlags.IsManual); }
			set { this.SetNotificationFlag(InternalFlags.IsManual, value); }
		}

		/// <summary>
		/// Gets or sets whether the task has been marked. This property is used by V10 
		/// files of the ASTA Powroproject schema (by other formats provider do not 
		/// tend to use this property).
		/// </summary>
		public bool IsMarked 
		{
			get { return this.GetFlag(InternalFlags.IsMarked); }
			set { this.SetNotificationFlag(InternalFlags.IsMarked, value); }
		}

		/// <summary>
		/// Gets whether this task is a milestone.
		/// </summary>
		public bool IsMilestone 
		{ 
			get { return this.GetFlag(InternalFlags.IsMilestone); }
			set
			{
				// As with IsEstimated, the set marker is raised on every assignment, including one
				// that repeats the current value.
				this.SetNotificationFlag(InternalFlags.IsMilestone, value);

				// Keep track if this property gets set
				this.IsMilestoneHasBeenSet = true;
			}
		}

		/// <summary>
		/// Gets whether this task is a placeholder (only summary tasks
		/// can be placeholders).
		/// </summary>
		public bool IsPlaceholder
		{
			get { return this.GetFlag(InternalFlags.IsPlaceholder); }
		}

		/// <summary>
		/// Gets whether this task is a summary.
		/// </summary>
		public bool IsSummary 
		{
			get { return this.GetFlag(InternalFlags.IsSummary); } 
			internal set { this.SetNotificationFlag(InternalFlags.IsSummary, value); }
		}

		/// <summary>
		/// Gets the late finish date of the task (<see cref="ProjectTask.CalculatedFinish"/> might be 
		/// different depending on calculation options). For estimation 
		/// purposes only. This date is calculated exclusively by the 
		/// XamGantt's calculation engine (regardless of the original 
		/// project method of obtaining the value) by a variety of factors 
		/// including task finish date, task duration, and task calendars. 
		/// </summary>
		public Nullable<DateTime> LateFinish 
		{ 
			get { return _lateFinish; }
			internal set { this.SetField(ref _lateFinish, value, "LateFinish"); }
		}

		/// <summary>
		/// Gets the late start of the task (<see cref="ProjectTask.CalculatedStart"/> 
		/// might be different depending on calculation options). For estimation 
		/// purposes only. This date is calculated exclusively by the 
		/// XamGantt's calculation engine (regardless of the original 
		/// project method of obtaining the value) by a variety of factors 
		/// including task finish date, task duration, and task calendars. 
		/// </summary>
		public Nullable<DateTime> LateStart 
		{ 
			get { return _lateStart; }
			internal set { this.SetField(ref _lateStart, value, "LateStart"); }
		}

		/// <summary>
		/// Gets or sets the manual duration for this task in a manual scheduled project.
		/// </summary>
		[DefaultValue(typeof(ManualProjectDuration), "")]
		public ManualProjectDuration ManualDuration
		{
			get { return _manualDuration; }
			set
			{
				// Validation runs first and may replace value through the ref, so every later
				// check sees the validated duration.
				this.ValidateDuration("ManualDuration", ref value);

				// Text durations are only valid on manual tasks. On an auto-scheduled task they
				// throw, except during data initialization, when they are stored as given.
				if (value.Type == ManualValueType.Text)
				{
					if (this.IsManual == false)
					{
						if (IsInitializingData == false)
							throw new ArgumentException(Project.GetString("InvalidTextValueForAutoScheduledTask", 
								this.GetPropertyDisplayName("ManualDuration"), value.Text));
					}
					else
					{
						// On a manual task, text that is not allowed for DurationText is logged
						// and replaced with an empty duration instead of throwing.
						if (this.IsManualTextAllowed(ProjectTaskProperty.DurationText) == false)
						{
							this.LogInvalidManualText("ManualDuration", ProjectTaskProperty.DurationText, value.Text);
							value = new ManualProjectDuration();
						}
					}
				}

				// The old value is captured before SetField replaces it, so the derived
				// DurationText and Duration notifications fire only for the parts that really
				// differ.
				ManualProjectDuration current = this._manualDuration;
				if (this.SetField(ref _manualDuration, value, "ManualDuration"))
				{
					if (current.Text != value.Text)
						this.OnPropertyChanged("DurationText");

					if (current.Duration != value.Duration)
						this.OnPropertyChanged("Duration");
				}
			}
		}

		/// <summary>
		/// Gets or sets the manual finish date for this task in a manual scheduled project.
		/// </summary>
		public ManualDateTime ManualFinish
		{
			get { return _manualFinish; }
			set 
			{ 
				if (value.Type == ManualValueType.Text)
				{
					if (this.IsManual == false)
					{
						string error = Project.GetString("InvalidTextValueForAutoScheduledTask",
							this.GetPropertyDisplayName("ManualFinish"), value.Text);

						// An internal set of text on an auto-scheduled task is silently dropped.
						// It returns before the initialization check, so it neither throws nor
						// stores the value.
						if ( this.GetFlag(InternalFlags.IsPropertyBeingSetInternally) )
							return;

						// While initializing data, the text is stored on an auto-scheduled task
						// rather than rejected.
						if (IsInitializingData == false)
							throw new ArgumentException(error);
					}
					else
					{
						// Text that is not allowed for FinishText on a manual task is logged and
						// replaced with an empty ManualDateTime.
						if (this.IsManualTextAllowed(ProjectTaskProperty.FinishText) == false)
						{
							this.LogInvalidManualText("ManualFinish", ProjectTaskProperty.FinishText, value.Text);
							value = new ManualDateTime();
						}
					}
				}

				// The previous value is kept so FinishText and Finish are raised only when their
				// own part changes.
				ManualDateTime current = this._manualFinish;
				if (this.SetField(ref _manualFinish, value, "ManualFinish"))
				{
					if (current.Text != value.Text)
						this.OnPropertyChanged("FinishText");

					if (current.Value != value.Value)
						this.OnPropertyChanged("Finish");
				}
			}
		}

		/// <summary>
		/// Gets or sets the manual start date for this task in a manual scheduled project.
		/// </summary>
		public ManualDateTime ManualStart
		{
			get { return _manualStart; }
			set
			{
				if (value.Type == ManualValueType.Text)
				{
					if (this.IsManual == false)
					{
						string error = Project.GetString("InvalidTextValueForAutoScheduledTask",
							this.GetPropertyDisplayName("ManualStart"), value.Text);

						// As with ManualFinish, an internal set is dropped without error and
						// without storing the value.
						if (this.GetFlag(InternalFlags.IsPropertyBeingSetInternally))
							return;

						if (IsInitializingData == false)
							throw new ArgumentException(error);
					}
					else
					{
						// Text that is not allowed for StartText on a manual task is logged and
						// cleared rather than thrown.
						if (this.IsManualTextAllowed(ProjectTaskProperty.StartText) == false)
						{
							this.LogInvalidManualText("ManualStart", ProjectTaskProperty.StartText, value.Text);
							value = new ManualDateTime();
						}
					}
				}

				// The previous value is kept so StartText and Start are raised only when their own
				// part changes.
				ManualDateTime current = this._manualStart;
				if (this.SetField(ref _manualStart, value, "ManualStart"))
				{
					if (current.Text != value.Text)
						this.OnPropertyChanged("StartText");

					if (current.Value != value.Value)
						this.OnPropertyChanged("Start");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Notes for the task.
		/// </summary>
		public string Notes 
		{ 
			get { return _notes; }
			set { this.SetField(ref _notes, value, "Notes"); }
		}

		/// <summary>
		/// Gets number of summary tasks that this task is nested within.
		/// </summary>
		public int OutlineLevel 
		{ 
			get { return _outlineLevel; }
		}

		/// <summary>
		/// Gets the parent of the current task, or null if the current task does 
		/// not have a parent.
		/// </summary>
		[Browsable(false)]
		public ProjectTask Parent 
		{ 
			get { return _parent; }
			internal set { this.SetField(ref _parent, value, "Parent"); }
		}

		/// <summary>
		/// Gets or sets the percent complete for this task. This value is clamped between 0.0 and 100.0.
		/// </summary>
		public decimal PercentComplete 
		{ 
			get { return _percentComplete; }
			set 
			{
				// The value is clamped to 0..100 before storing, e.g. 120 becomes 100 and -5
				// becomes 0, so no exception is thrown for out-of-range input.
				value = Math.Max(Math.Min(value, 100m), 0m);

				this.SetField(ref _percentComplete, value, "PercentComplete"); 
			}
		}

		/// <summary>
		/// Gets or sets the predecessors of this task. Tasks are sorted by index.
		/// </summary>		
		[Browsable(false)]
		public ProjectTaskDependencyCollection Predecessors
		{
			get
			{
				if (_predecessors == null)
				{
					// Created lazily; the true argument marks this collection as predecessors. The
					// task registers as a listener so changes inside the collection reach this
					// task.
					_predecessors = new ProjectTaskDependencyCollection(this, true);
					_predecessors.PropChangeListeners.Add(this, false);
				}
				
				return _predecessors;
			}
		}

		/// <summary>
		/// Gets or sets the predecessors of this task as a Task ID string delimited 
		/// by the Project.ListSeparator property (or ',' by default).
		/// </summary>
		[DefaultValue(null)]
		public string PredecessorsIdText
		{
			get 
			{
				// When the collection was never created, the getter returns null rather than
				// building it. The setter, by contrast, forces creation.
				if (_predecessors != null)
					return _predecessors.IdText;
				return null;
			}
			set { this.Predecessors.IdText = value; }
		}

		/// <summary>
		/// Gets the project this task belongs to.
		/// </summary>
		[Browsable(false)]
		public Project Project 
		{ 
			get { return _project; }
			internal set { this.SetField(ref _project, value, "Project"); }
		}

		/// <summary>
		/// Returns or sets the estimated remaining time (e.g. for manual scheduling).
		/// </summary>
		public ProjectDuration RemainingDuration
		{
			get { return _remainingDuration; }
			set
			{
				// Validation may replace value through the ref before it is stored.
				this.ValidateDuration("RemainingDuration", ref value);

				this.SetField(ref _remainingDuration, value, "RemainingDuration");
			}
		}

		/// <summary>
		/// Gets or sets the resources associated with this task. When set, the resource names
		/// are separated by the ProjectTaskResourceCollection.NameSeparator delimiter and 
		/// whitespace between the resource names is stripped leaving only one space.
		/// </summary>
		[Browsable(false)]
		public ProjectTaskResourceCollection Resources
		{
			get
			{
				if (_resources == null)
				{
					// Created on first access, with the task registered as a listener for changes
					// inside the collection.
					_resources = new ProjectTaskResourceCollection(this);
					_resources.PropChangeListeners.Add(this, false);
				}

				return _resources; 
			}
		}

		/// <summary>
		/// Gets or sets a the resources as a string. When set, the resource names
		/// are separated by the ProjectTaskResourceCollection.NameSeparator delimiter and 
		/// whitespace between the resource names is stripped leaving only one space.
		/// </summary>
		[DefaultValue(null)]
		public string ResourcesText
		{
			get
			{
				// Returns null until the collection exists, so reading never allocates it.
				if (_resources != null)
					return _resources.Names;
				return null;
			}
			set { this.Resources.Names = value; }
		}

		/// <summary>
		/// Gets or sets whether this task should be included in any roll up objects.
		/// </summary>
		internal bool Rollup 
		{
			get { return this.GetFlag(InternalFlags.Rollup); }
			set { this.SetNotificationFlag(InternalFlags.Rollup, value); }
		}

		/// <summary>
		/// Gets calculated duration of this task (governed by calculation settings) - calculated and set when the project is calculated.
		/// </summary>
		public ProjectDuration ScheduledDuration
		{
			get { return _scheduledDuration; }
			set { this.SetScheduledDurationInternal(value, this.GetFlag(InternalFlags.IsPropertyBeingSetInternally)); }
		}

		internal void SetScheduledDurationInternal(ProjectDuration value, bool isSetInternally = true)
		{
			// Validation happens before the manual check, so the comparison uses the validated
			// value.
			this.ValidateDuration("ScheduledDuration", ref value);

			// Changing the duration on a manual task throws unless the set is internal, and the
			// internal flag is also passed on to SetField.
			if (this.ScheduledDuration != value && !isSetInternally)
				this.ThrowIfManual("ScheduledDuration");

			this.SetField(ref _scheduledDuration, value, "ScheduledDuration", isSetInternally);
		}

		/// <summary>
		/// Gets or sets the calculated  finish date of this task (governed by calculation settings) - calculated and set when the project is calculated.
		/// </summary>
		public DateTime ScheduledFinish
		{
			get { return _scheduledFinish; }
			set
			{
				// Same rule as ScheduledStart: a real change made from outside throws for manual
				// tasks.
				if (this.ScheduledFinish != value && !GetFlag(InternalFlags.IsPropertyBeingSetInternally))
					ThrowIfManual("ScheduledFinish");

				this.SetField(ref _scheduledFinish, value, "ScheduledFinish");
			}
		}

		/// <summary>
		/// Gets calculated start date of this task (governed by calculation settings) - calculated and set when the project is calculated.
		/// </summary>
		public DateTime ScheduledStart
		{
			get { return _scheduledStart; }
			set
			{
				// A changed start set from outside the task throws for manual tasks; equal values
				// and internal sets pass.
				if (this.ScheduledStart != value && !this.GetFlag(InternalFlags.IsPropertyBeingSetInternally))
					this.ThrowIfManual("ScheduledStart");

				this.SetField(ref _scheduledStart, value, "ScheduledStart");
			}
		}

		/// <summary>
		/// Gets or sets the start date for this task in a manual scheduled project.
		/// </summary>
		public Nullable<DateTime> Start
		{
			get { return _manualStart.Value; }
			set
			{
				// Only a real change goes through ManualStart, where its text checks and
				// notifications apply.
				if (this.Start != value)
					this.ManualStart = (ManualDateTime)value;
			}
		}

		/// <summary>
		/// Gets the duration of the total slack. Total Slack is equal to TotalSlack - Ancestor's Free Slack.
		/// </summary>
		public ProjectDuration StartSlack
		{
			get { return _startSlack; }
			internal set { this.SetField(ref _startSlack, value, "StartSlack"); }
		}

		/// <summary>
		/// Gets or sets the displayed start date for this task in a manual scheduled project.
		/// </summary>
		public string StartText
		{
			get { return _manualStart.Text; }
			set
			{
				// Unchanged text is ignored, so ManualStart's validation and events run only on a
				// real change.
				if (this.StartText != value)
					this.ManualStart = new ManualDateTime(value);
			}
		}

		/// <summary>
		/// Gets or sets the successor of this task. Tasks are sorted by index.
		/// </summary>		
		[Browsable(false)]
		public ProjectTaskDependencyCollection Successors
		{
			get
			{
				if (_successors == null)
				{
					// The false argument marks this collection as successors, as opposed to
					// Predecessors.
					_successors = new ProjectTaskDependencyCollection(this, false);
					_successors.PropChangeListeners.Add(this, false);
				}
				return _successors;
			}
		}

		/// <summary>
		/// Gets or sets the successors of this task as a Task ID string delimited by the
		/// Project.ListSeparator property (or ',' by default).
		/// </summary>
		[DefaultValue(null)]
		public string SuccessorsIdText
		{
			get
			{
				// Returns null until the collection exists; the setter creates it.
				if (_successors != null)
					return _successors.IdText;
				return null;
			}
			set { this.Successors.IdText = value; }
		}

		/// <summary>
		/// Gets or sets the name of the task.
		/// </summary>
		public string TaskName 
		{ 
			get { return _taskName; }
			set { this.SetField(ref _taskName, value, "TaskName"); }
		}

		/// <summary>
		/// Gets or sets the child tasks of this task. If the task is not a summary 
		/// task, it has no children. Tasks are sorted by index.
		/// </summary>
		[Browsable(false)]
		public IList<ProjectTask> Tasks
		{
			get 
			{ 
				if (_tasks == null)
				{
					// Child collection created on first access, with the task listening for
					// changes in it.
					_tasks = new ChildProjectTaskCollection(this);
					_tasks.PropChangeListeners.Add(this, false);
				}
				return _tasks;
			}
		}

		/// <summary>
		/// Gets the amount of schedule flexibility the task has, thereby showing the 
		/// total length of time a task can be delayed without lengthening the project
		/// duration.
		/// </summary>
		public ProjectDuration TotalSlack
		{
			get { return _totalSlack; }
			internal set { this.SetField(ref _totalSlack, value, "TotalSlack"); }
		}

		#endregion // Public Properties

		#region Internal Properties

		internal bool AllowChangeIndentationResolved
		{
			get
			{
				return this.ResolveTaskSetting(s => s.AllowChangeIndentation);
			}
		}

		internal bool AllowDeleteResolved
		{
			get
			{
				return this.ResolveTaskSetting(s => s.AllowDelete);
			}
		}

		internal bool AllowDragDeadlineResolved
		{
			get
			{
				// The project root can never have its deadline dragged, whatever the settings say.
				if (this.IsProjectRoot == false)
					return this.ResolveTaskSetting(s => s.AllowDragDeadline);

				return false;
			}
		}

		internal bool AllowDragMilestoneResolved
		{
			get
			{
				if (this.IsProjectRoot == false)
					return this.ResolveTaskSetting(s => s.AllowDragMilestone);

				return false;
			}
		}

		internal bool AllowDragPercentCompleteResolved
		{
			get
			{
				// Dragging percent complete also needs the PercentComplete feature to be supported
				// for this task; the root is always excluded.
				if (this.IsProjectRoot == false &&
					ProjectUtilities.IsFeatureSupported(this, ProjectFeature.PercentComplete))
					return this.ResolveTaskSetting(s => s.AllowDragPercentComplete);

				return false;
			}
		}

		internal AllowDragSummaryTask AllowDragSummaryResolved
		{
			get
			{
				// The root task is never draggable as a summary, whatever the settings say.
				if (this.IsProjectRoot)
					return AllowDragSummaryTask.Never;

				return this.ResolveTaskSetting(s => s.AllowDragSummary);
			}
		}

		internal bool AllowDragTaskResolved
		{
			get
			{
				// Dragging the project root is always refused.
				if (this.IsProjectRoot == false)
					return this.ResolveTaskSetting(s => s.AllowDragTask);

				return false;
			}
		}

		internal bool AllowInsertResolved
		{
			get
			{
				return this.ResolveTaskSetting(s => s.AllowInsert);
			}
		}

		internal AllowDragSummaryTask AllowResizeSummaryResolved
		{
			get
			{
				// The root task is never resizable as a summary.
				if (this.IsProjectRoot)
					return AllowDragSummaryTask.Never;

				return this.ResolveTaskSetting(s => s.AllowResizeSummary);
			}
		}
		#endregion // Internal Properties

	}
}
