namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// This enumeration specifies the properties of a project task row that can be accessed from the run-time API.
	/// </summary>
	public enum ProjectTaskProperty
	{
		/// <summary>
		/// The value of the item that contains the task.
		/// </summary>
		DataItemId = 0,
		/// <summary>
		/// The actual time spent on the task.
		/// </summary>
		ActualDuration,
		/// <summary>
		/// The actual finish time of the task.
		/// </summary>
		ActualFinish,
		/// <summary>
		/// The actual start time of the task.
		/// </summary>
		ActualStart,
		/// <summary>
		/// The constraint time for the task.
		/// </summary>
		ConstraintDate,
		/// <summary>
		/// The constraint type for the task.
		/// </summary>
		ConstraintType,
		/// <summary>
		/// The deadline time for the task.
		/// </summary>
		Deadline,
		/// <summary>
		/// The actual time assigned to the task.
		/// </summary>
		Duration,
		/// <summary>
		/// The duration format of the task.
		/// </summary>
		DurationFormat,
		/// <summary>
		/// The actual time assigned to the task in textual form.
		/// </summary>
		DurationText,
		/// <summary>
		/// Indicating whether the duration of the task is estimated.
		/// </summary>
		IsEstimated,
		/// <summary>
		/// The finish time of the task.
		/// </summary>
		Finish,
		/// <summary>
		/// The finish time of the task in textual form.
		/// </summary>
		FinishText,
		/// <summary>
		/// Indicates whether the task is active.
		/// </summary>
		IsActive,
		/// <summary>
		/// Indicates whether the bar for the task is hidden.
		/// </summary>
		IsBarHidden,
		/// <summary>
		/// Indicates whether the task's subtasks are expanded.
		/// </summary>
		IsExpanded,
		/// <summary>
		/// Indicates whether the task's start and finish time is set in a manual way.
		/// </summary>
		IsManual,
		/// <summary>
		/// Indicates whether the task is marked.
		/// </summary>
		IsMarked,
		/// <summary>
		/// Indicates whether the task is a milestone.
		/// </summary>
		IsMilestone,
		/// <summary>
		/// Additional info for the task.
		/// </summary>
		Notes,
		/// <summary>
		/// The percentage of the task that is completed.
		/// </summary>
		PercentComplete,
		/// <summary>
		/// Predecessors of the task.
		/// </summary>
		Predecessors,
		/// <summary>
		/// Resources assigned to the task.
		/// </summary>
		Resources,
		/// <summary>
		/// The start time of the task.
		/// </summary>
		Start,
		/// <summary>
		/// The start time of the task in textual form.
		/// </summary>
		StartText,
		/// <summary>
		/// The name of the task.
		/// </summary>
		TaskName,
		/// <summary>
		/// Sub tasks of the task.
		/// </summary>
		Tasks,
		/// <summary>
		/// Returns an integer portion of the XML identifier of the task.
		/// </summary>
		RefId,
		/// <summary>
		/// Returns a GUID identifier of the project that the task belongs to.
		/// </summary>
		ProjGUID,
		/// <summary>
		/// Returns an identifier of a project that the task belongs to.
		/// </summary>
		ProjID,
		/// <summary>
		/// Returns an identifier of a WBS that the task belongs to.
		/// </summary>
		WbsID,
		/// <summary>
		/// Returns the XML identifier of a project that the task belongs to in the MS Project's Project UID field.
		/// </summary>
		ProjectID,
		/// <summary>
		/// Returns a date when the task must finish.
		/// </summary>
		MustFinishBy,
		/// <summary>
		/// Returns a name of a user that added the task.
		/// </summary>
		AddedBy,
		/// <summary>
		/// Returns a date when the task was added.
		/// </summary>
		DateAdded,
		/// <summary>
		/// Returns a date when the task was last updated.
		/// </summary>
		LastUpdated,
		/// <summary>
		/// Returns a date when data was last added to the project.
		/// </summary>
		DataDate,
		/// <summary>
		/// Returns the initial budget of the task.
		/// </summary>
		OriginalBudget,
		/// <summary>
		/// Returns the identifier of the parent WBS.
		/// </summary>
		ParentWBS,
		/// <summary>
		/// Returns the baseline start date of the task.
		/// </summary>
		BaselineStartDate,
		/// <summary>
		/// Returns the baseline finish date of the task.
		/// </summary>
		BaselineFinishDate,
		/// <summary>
		/// Returns the baseline duration of the task.
		/// </summary>
		BaselineDuration,
		/// <summary>
		/// Returns a total float of the task.
		/// </summary>
		TotalFloat,
		/// <summary>
		/// The actual cost of hours spent for a labor resource on the task.
		/// </summary>
		ActualLaborCost,
		/// <summary>
		/// Actual hours spent for a labor resource on the task.
		/// </summary>
		ActualLaborUnit,
		/// <summary>
		/// The actual cost of hours spent for a material resource on the task.
		/// </summary>
		ActualmaterialCost,
		/// <summary>
		/// The actual cost of hours spent for a non labor resource on the task.
		/// </summary>
		ActualNonLabourCost,
		/// <summary>
		/// Actual hours spent for a non labor resource on the task.
		/// </summary>
		ActualNonLabourUnit,
		/// <summary>
		/// The actual cost spent for an expense resource on the task.
		/// </summary>
		ActualExpenseCost,
		/// <summary>
		/// Returns the type of the project that the task belongs to.
		/// </summary>
		ProjectType,
		/// <summary>
		/// Business or geographic location that the project is being conducted in.
		/// </summary>
		Location,
		/// <summary>
		/// Returns identifier of the default calendar of the project that the task belongs to.
		/// </summary>
		DefaultCalendar,
		/// <summary>
		/// Returns a date, when the project that the task belongs to was last updated.
		/// </summary>
		ProjectLastUpdated,
		/// <summary>
		/// Returns actual duration of the whole project that the task belongs to.
		/// </summary>
		ProjDuration,
		/// <summary>
		/// Returns remaining duration of the whole project that the task belongs to.
		/// </summary>
		ProjRemainingDuration,
		/// <summary>
		/// Returns actual elapsed duration of the whole project that the task belongs to.
		/// </summary>
		ProjActualDuration,
		/// <summary>
		/// Returns identifier of the task that is unique across the whole file.
		/// </summary>
		UniqueRefID,
		/// <summary>
		/// Returns ID(s) and type(s) of the predecessor task(s).
		/// </summary>
		PredecessorTaskIdList,
		/// <summary>
		/// A system identifier assigned by the scheduling engine to the activity.
		/// </summary>
		UniqueTaskId,
		/// <summary>
		/// Returns the early start date of the task.
		/// </summary>
		EarlyStartDate,
		/// <summary>
		/// Returns the early finish date of the task.
		/// </summary>
		EarlyFinishDate,
		/// <summary>
		/// Returns the late start date of the task.
		/// </summary>
		LateStartDate,
		/// <summary>
		/// Returns the late finish date of the task.
		/// </summary>
		LateFinishDate,
		/// <summary>
		/// Returns the start date of the activity.
		/// </summary>
		ActivityStartDate,
		/// <summary>
		/// Returns the finish date of the activity.
		/// </summary>
		ActivityFinishDate,
		/// <summary>
		/// Indicates whether the start date was changed.
		/// </summary>
		ActualStartModified,
		/// <summary>
		/// Indicates whether the finish date was changed.
		/// </summary>
		ActualFinishModified,
		/// <summary>
		/// Returns the name of the project that this task belongs to.
		/// </summary>
		ProjectName,
		/// <summary>
		/// Returns the type of the file that this task belongs to.
		/// </summary>
		ProjectFileType,
		/// <summary>
		/// Returns the WBS code.
		/// </summary>
		WBSCode,
		/// <summary>
		/// Returns the name of the parent WBS.
		/// </summary>
		WBSName,
		/// <summary>
		/// Returns the status of the activity.
		/// </summary>
		ActivityStatus,
		/// <summary>
		/// Returns the original duration of the activity.
		/// </summary>
		OriginalDuration,
		/// <summary>
		/// Returns the duration type of the activity.
		/// </summary>
		DurationType,
		/// <summary>
		/// Returns the type of the primary constraint for the activity.
		/// </summary>
		PrimaryConstraint_Type,
		/// <summary>
		/// Returns the date of the primary constraint for the activity.
		/// </summary>
		PrimaryConstraint_Date,
		/// <summary>
		/// Returns the free float for the activity.
		/// </summary>
		FreeFloat,
		/// <summary>
		/// Returns the float path for the activity.
		/// </summary>
		FloatPath,
		/// <summary>
		/// Returns the name of the calendar of the activity.
		/// </summary>
		ActivityCalendar,
		/// <summary>
		/// Indicates whether the task is on the critical path of the project.
		/// </summary>
		Critical,
		/// <summary>
		/// Returns the UDF values for the resources assigned to the task.
		/// </summary>
		ActivityResources,
		/// <summary>
		/// Returns the cost of the budgeted expense resources on this activity.
		/// </summary>
		BudgetExpenseCost,
		/// <summary>
		/// Returns the planned cost of the budgeted work resources on this activity.
		/// </summary>
		BudgetWorkCost,
		/// <summary>
		/// Returns the planned cost of the budgeted material resources on this activity.
		/// </summary>
		BudgetMaterialCost,
		/// <summary>
		/// Returns the planned cost of the budgeted team member resources on this activity.
		/// </summary>
		BudgetEquipmentCost,
		/// <summary>
		/// Returns the total planned cost for all resources on this activity.
		/// </summary>
		BudgetCost,
		/// <summary>
		/// Returns the total actual cost incurred by work resources scheduled to perform work on the activity.
		/// </summary>
		AtualWorkCost,
		/// <summary>
		/// Returns the total actual cost incurred by team member resources scheduled to perform work on the activity.
		/// </summary>
		ActualEquipmentCost,
		/// <summary>
		/// Returns the actual cost incurred by charges and expense resources scheduled to perform work on the activity.
		/// </summary>
		ActualCost,
		/// <summary>
		/// Returns the estimated total cost to complete this activity based upon actuals to date plus remaining cost for charges and expense resources.
		/// </summary>
		AtCompletionExpenseCost,
		/// <summary>
		/// Returns the estimated total cost to complete this activity based upon actuals to date plus remaining cost for labor and nonlabor resources.
		/// </summary>
		AtCompletionWorkCost,
		/// <summary>
		/// Returns the estimated total cost to complete this activity based upon actuals to date plus remaining cost for material.
		/// </summary>
		AtCompletionMaterialCost,
		/// <summary>
		/// Returns the estimated total cost to complete this activity based upon actuals to date plus remaining cost for team member resources.
		/// </summary>
		AtCompletionEquipmentCost,
		/// <summary>
		/// Returns the estimated total cost to complete this activity based upon actuals to date plus remaining cost.
		/// </summary>
		AtCompletionCost,
		/// <summary>
		/// Returns the remaining cost incurred by material resources to complete this activity.
		/// </summary>
		RemainingExpenseCost,
		/// <summary>
		/// Returns the remaining cost incurred by labor and nonlabor resources to complete this activity.
		/// </summary>
		RemainingWorkCost,
		/// <summary>
		/// Returns the remaining cost incurred by material resources to complete this activity.
		/// </summary>
		RemainingMaterialCost,
		/// <summary>
		/// Returns the remaining cost incurred by team member resources to complete this activity.
		/// </summary>
		RemainingEquipmentCost,
		/// <summary>
		/// Returns the total remaining cost incurred by labor and nonlabor resources to complete this activity.
		/// </summary>
		RemainingCost,
		/// <summary>
		/// Returns the planned labor cost per unit of a resource on this activity.
		/// </summary>
		BudgetLaborUnit,
		/// <summary>
		/// Returns the planned labor cost per unit of a resource on this activity.
		/// </summary>
		BudgetNonlaborUnit,
		/// <summary>
		/// Returns the original budgeted cost per unit of a measured resource on the activity.
		/// </summary>
		AtCompletionLaborUnit,
		/// <summary>
		/// Returns the estimated cost per unit of a resource on this activity upon completion.
		/// </summary>
		AtCompletionNonlaborUnit,
		/// <summary>
		/// Returns the remaining cost per unit of a resource on this activity.
		/// </summary>
		RemainingLaborUnit,
		/// <summary>
		/// Returns the remaining cost per unit of a resource on this activity.
		/// </summary>
		RemainingNonlaborUnit,
		/// <summary>
		/// Returns the original budget for a labor resource based on a calculated average for all resources of that type used on the project.
		/// </summary>
		BaselingLaborUnit,
		/// <summary>
		/// Returns the original budget for a nonlabor resource based on a calculated average for all resources of that type used on the project.
		/// </summary>
		BaselingNonlaborUnit,
		/// <summary>
		/// Primary resource assigned to the task.
		/// </summary>
		ResourceID,
		/// <summary>
		/// Returns a method for determining the physical percentage complete of the activity.
		/// </summary>
		ActivityPercentCompleteType,
		/// <summary>
		/// Current WBS of the task.
		/// </summary>
		TaskWbsId,
		/// <summary>
		/// Identifier of the task.
		/// </summary>
		TaskId,
		/// <summary>
		/// Indicates whether the task is a task before the project started.
		/// </summary>
		ProjectFlagNode,
		/// <summary>
		/// Indicates what percentage of the activity was complete by a particular data date.
		/// </summary>
		Completion,
		/// <summary>
		/// Returns the percentage complete for the resources on the activity.
		/// </summary>
		UnitPercentComplete,
		/// <summary>
		/// Returns the percentage the activity is physically complete.
		/// </summary>
		PhysicalPercentComplete,
		/// <summary>
		/// Returns the percent complete for the activity based on the duration so far and the planned duration.
		/// </summary>
		SchedulePercentComplete,
		/// <summary>
		/// Primary resource assigned to the task (to display in default XamGrid columns).
		/// </summary>
		PrimaryResourceName,
		/// <summary>
		/// IDs of predecessor tasks.
		/// </summary>
		PredecessorList,
		/// <summary>
		/// IDs of successor tasks.
		/// </summary>
		SuccessorList,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF01_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF02_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF03_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF04_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF05_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF06_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF07_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF08_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF09_CODE,
		/// <summary>
		/// Codes of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF010_CODE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF01_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF02_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF03_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF04_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF05_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF06_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF07_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF08_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF09_TYPE,
		/// <summary>
		/// Types of a different UDF of a UDF type "Text" for this task.
		/// </summary>
		UDF010_TYPE,
	}

	/// <summary>
	/// This enumeration determines the position of a project task relatively to another project task.
	/// </summary>
	public enum ProjectTaskRelativePosition
	{
		/// <summary>
		/// As the first child task of the parent task.
		/// </summary>
		FirstChild = 0,
		/// <summary>
		/// As the last child task of the parent task.
		/// </summary>
		LastChild,
		/// <summary>
		/// Before a task what lays on the same level as the new task.
		/// </summary>
		BeforeTask,
		/// <summary>
		/// After a task what lays on the same level as the new task.
		/// </summary>
		AfterTask,
	}

	/// <summary>
	/// This enumeration specifies the states of a project task.
	/// </summary>
	[System.FlagsAttribute()]
	public enum ProjectTaskStates : long
	{
		/// <summary>
		/// The task's state is undefined.
		/// </summary>
		None = 0,
		/// <summary>
		/// The task is in a normal state.
		/// </summary>
		Normal = 0x1,
		/// <summary>
		/// The task is a milestone.
		/// </summary>
		Milestone = 0x2,
		/// <summary>
		/// The task is a summary of its subtasks.
		/// </summary>
		Summary = 0x4,
		/// <summary>
		/// The task is a critical task, i.e., a task that affects the completion time of the project.
		/// </summary>
		Critical = 0x8,
		/// <summary>
		/// The task is marked.
		/// </summary>
		Marked = 0x10,
		/// <summary>
		/// The task is finished.
		/// </summary>
		Finished = 0x20,
		/// <summary>
		/// The task is not started yet.
		/// </summary>
		NotStarted = 0x40,
		/// <summary>
		/// The task has been started but not completed yet.
		/// </summary>
		InProgress = 0x80,
		/// <summary>
		/// The task is a summary of the whole project.
		/// </summary>
		ProjectSummary = 0x8000,
		/// <summary>
		/// The task is active.
		/// </summary>
		Active = 0x20000,
		/// <summary>
		/// The task is scheduled manually (in manual way).
		/// </summary>
		ManuallyScheduled = 0x40000,
		/// <summary>
		/// The task is a placeholder and has no start specified.
		/// </summary>
		PlaceholderStart = 0x100000,
		/// <summary>
		/// The task is a placeholder and has no finish specified.
		/// </summary>
		PlaceholderFinish = 0x200000,
		/// <summary>
		/// The task is a placeholder and has no duration specified.
		/// </summary>
		PlaceholderDuration = 0x400000,
		/// <summary>
		/// The task is a placeholder (all of the Placeholder*, i.e. the three options above, are in effect).
		/// </summary>
		Placeholder = 0x800000,
		/// <summary>
		/// It might happen that the task is not critical but it is displayed in critical color. In that case this flag is set.
		/// </summary>
		DisplayAsCritical = 0x2000000,
	}

	/// <summary>
	/// This enumeration determines whether the action that has invoked the warning can be continued or must be canceled.
	/// </summary>
	public enum ProjectTaskWarningAction
	{
		/// <summary>
		/// The action will be continued. All the changes made to the tasks will be discarded.
		/// </summary>
		Continue = 0,
		/// <summary>
		/// The action will be canceled.
		/// </summary>
		Cancel,
	}

	/// <summary>
	/// This enumeration specifies the type of a Project warning.
	/// </summary>
	public enum ProjectTaskWarningType
	{
		/// <summary>
		/// Dependencies or constraints cannot be enforced.
		/// </summary>
		ConstraintOrDependencyCannotBeEnforced = 0,
		/// <summary>
		/// Root tasks cannot be deleted.
		/// </summary>
		DeleteRootTask,
		/// <summary>
		/// Summary tasks cannot be deleted.
		/// </summary>
		DeleteSummaryTask,
		/// <summary>
		/// A task cannot be moved after finish of the project.
		/// </summary>
		TaskMovedAfterProjectFinish,
		/// <summary>
		/// A task cannot be moved before start of the project.
		/// </summary>
		TaskMovedBeforeProjectStart,
	}

	/// <summary>
	/// Specifies properties for the <see cref="ProjectView"/> object that can be used to set a view instance up.
	/// </summary>
	public enum ProjectViewProperty
	{
		/// <summary>
		/// Specifies that a key by which the view can be identified will be applied.
		/// </summary>
		Key = 0,
		/// <summary>
		/// Indicates whether summary tasks should be visible.
		/// </summary>
		AreSummaryTasksVisible,
		/// <summary>
		/// Indicates whether critical tasks should be highlighted.
		/// </summary>
		AreCriticalTasksHighlighted,
		/// <summary>
		/// Specifies an array of columns by which the project tasks should be sorted, including the sorting direction for each column.
		/// </summary>
		SortedColumns,
		/// <summary>
		/// Specifies whether the outline structure of the project should be preserved when sorting the task.
		/// </summary>
		IsOutlineStructurePreservedWhenSorting,
		/// <summary>
		/// Specifies which table should be used for the left pane display.
		/// </summary>
		TableKey,
		/// <summary>
		/// Obsolete. Use Timescale property instead.
		/// </summary>
		Timescale,
		/// <summary>
		/// Indicates whether the slack should be displayed for non-critical tasks.
		/// </summary>
		IsSlackVisible,
		/// <summary>
		/// Indicates whether a shading should be applied to non-working time of a project calendar.
		/// </summary>
		NonWorkingTimeHighlightStyle,
	}

	/// <summary>
	/// This enumeration specifies available work durations.
	/// </summary>
	public enum ProjectWorkFormat
	{
        /// <summary>
        /// Work will be measured in minutes.
        /// </summary>
        Minutes = 0,
		/// <summary>
		/// Work will be measured in hours.
		/// </summary>
		Hours,
		/// <summary>
		/// Work will be measured in days.
		/// </summary>
		Days,
		/// <summary>
		/// Work will be measured in weeks.
		/// </summary>
		Weeks,
		/// <summary>
		/// Work will be measured in months.
		/// </summary>
		Months,
	}

	/// <summary>
	/// This enumeration specifies timescale units used to configure a timescale header group.
	/// </summary>
	public enum TimescaleUnit
	{
		/// <summary>
		/// Years
		/// </summary>
		Years,
		/// <summary>
		/// Half years
		/// </summary>
		HalfYears,
		/// <summary>
		/// Quarters
		/// </summary>
		Quarters,
		/// <summary>
		/// Months
		/// </summary>
		Months,
		/// <summary>
		/// Thirds of months
		/// </summary>
		ThirdsOfMonths,
		/// <summary>
		/// Weeks
		/// </summary>
		Weeks,
		/// <summary>
		/// Days
		/// </summary>
		Days,
		/// <summary>
		/// Hours
		/// </summary>
		Hours,
		/// <summary>
		/// Minutes
		/// </summary>
		Minutes,
		/// <summary>
		/// Seconds
		/// </summary>
		Seconds,
	}
}

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// This enumeration specifies what areas of the task bar can be dragged.
	/// </summary>
	[System.FlagsAttribute()]
	public enum AllowedGanttTaskDragAreaTypes
	{
		/// <summary>
		/// No space of the task bar can be dragged.
		/// </summary>
		None = 0,
		/// <summary>
		/// The task bar can be moved.
		/// </summary>
		MoveTaskBar = 0x1,
		/// <summary>
		/// The bar resizing is allowed.
		/// </summary>
		ResizeTaskBarEnd = 0x2,
		/// <summary>
		/// The bar can be shrank, what in effect changes the percentage complete of the task.
		/// </summary>
		ChangePercentComplete = 0x4,
		/// <summary>
		/// The area of the task bar that is responsible for a dependency can be utilized to make dependency links.
		/// </summary>
		StartLink = 0x8,
		/// <summary>
		/// The area of the task bar that is responsible for a dependency can be utilized to make dependency links.
		/// </summary>
		FinishLink = 0x10,
	}

	/// <summary>
	/// This enumeration specifies the cursor shown while dragging a part of the task bar.
	/// </summary>
	internal enum GanttCursorType
	{
		/// <summary>
		/// The task bar is being moved.
		/// </summary>
		MoveTaskBar = 0,
		/// <summary>
		/// The end of the task bar is being resized.
		/// </summary>
		ResizeTaskBarEnd,
		/// <summary>
		/// The percentage complete of the task is being changed.
		/// </summary>
		ChangePercentComplete,
		/// <summary>
		/// A dependency link is being created.
		/// </summary>
		CreateDependencyLink,
	}

	/// <summary>
	/// This enumeration specifies what area of the task bar was dragged.
	/// </summary>
	public enum GanttTaskBarAdornerLocation
	{
		/// <summary>
		/// Drag Area that handles moving of the bar.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Drag Area that handles the Percent Completion.
		/// </summary>
		Bottom,
		/// <summary>
		/// Drag Area that handles the left side of the bar.
		/// </summary>
		Left,
		/// <summary>
		/// Drag Area that handles the right side of the bar.
		/// </summary>
		Right,
		/// <summary>
		/// This is custom defined drag zone, that can handle unexpected cases.
		/// </summary>
		Inside,
	}

	/// <summary>
	/// Specifies the position of the shape capable of being anchored to object dates.
	/// </summary>
	public enum GanttTaskBarShapeAlignment
	{
		/// <summary>
		/// Shape is anchored at the specified date, and extends beyond the bound of the task bar cells.
		/// </summary>
		OverEdge = 0,
		/// <summary>
		/// Shape is anchored at the specified date, but cannot extend beyond the bound of the task bar cells.
		/// </summary>
		InsideEdge,
		/// <summary>
		/// Shape is anchored at the specified date, but cannot extend beyond the bound of the task bar cells.
		/// Empty uniform spacing remains around the shape.
		/// </summary>
		InsideEdgeReserveSpace,
		/// <summary>
		/// Shape is anchored just outside the bound of each the task bars cells.
		/// </summary>
		OutsideEdge,
	}

	/// <summary>
	/// This enumeration specifies what edge of the task bar is dragged when a drag operation start.
	/// </summary>
	public enum GanttTaskDependencyDragAreaType
	{
		/// <summary>
		/// Drag occurs on Start edge of the task bar.
		/// </summary>
		Start = 0,
		/// <summary>
		/// Drag occurs on Finish edge of the task bar.
		/// </summary>
		Finish,
	}

	/// <summary>
	/// This enumeration specifies what area of the task bar is dragged when a drag operation start.
	/// </summary>
	public enum GanttTaskDragAreaType
	{
		/// <summary>
		/// The task bar can be moved.
		/// </summary>
		MoveTaskBar = 0,
		/// <summary>
		/// The bar resizing is allowed.
		/// </summary>
		ResizeTaskBarEnd,
		/// <summary>
		/// The bar can be shrank, what in effect changes the percentage complete of the task.
		/// </summary>
		ChangePercentComplete,
	}

	/// <summary>
	/// Converts between dates and positions along an axis.
	/// </summary>
	internal interface IDateTimeCoordinateProvider
	{
		/// <summary>
		/// The orientation of the axis.
		/// </summary>
		System.Windows.Controls.Orientation Orientation { get; }

		/// <summary>
		/// Returns the position of the specified date range, if any.
		/// </summary>
		Infragistics.Controls.Primitives.ItemPosition? GetPosition(Infragistics.DateRange range, bool constrain);

		/// <summary>
		/// Returns the date at the specified offset, if any.
		/// </summary>
		System.DateTime? GetPosition(double offset);
	}

	/// <summary>
	/// This enumeration specifies the type of the task indicator.
	/// </summary>
	/// <seealso cref="Infragistics.Controls.Schedules.XamGantt.TaskIndicatorSettings"/>
	public enum TaskIndicatorType
	{
		/// <summary>
		/// The position of the task can be changed if needed by a constraint.
		/// </summary>
		FlexibleConstraint = 0,
		/// <summary>
		/// The position of the task cannot be changed - it is fixed by a constraint.
		/// </summary>
		InflexibleConstraint,
		/// <summary>
		/// The constraint cannot be applied, as a conflict with other constraints met.
		/// </summary>
		ConstraintViolation,
		/// <summary>
		/// The task has been completed.
		/// </summary>
		Completed,
		/// <summary>
		/// There are some notes available for the task.
		/// </summary>
		Notes,
		/// <summary>
		/// There is a deadline date set for the task.
		/// </summary>
		Deadline,
	}
}
