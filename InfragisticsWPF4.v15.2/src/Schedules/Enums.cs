/*
 * Declares the public and internal enums that the schedules code uses for gantt commands, context
 * menu areas, drag operations, warnings and their chosen actions, and property selectors for
 * projects, tasks, tables, columns, calendars and resources. Most are plain sequential values
 * starting at 0, so the default of each is its first member. GanttStates is the only [Flags] set
 * and is meant for combining. A few carry SRDescription attributes that tie each member to a
 * resource string key.
 */
using System;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	public enum ActualValuesLostWarningAction
	{
		Allow = 0,
		Cancel = 1,
	}

	/// <summary>
	/// ManualOnly is 0, so an unset value of this type means ManualOnly.
	/// </summary>
	public enum AllowDragSummaryTask
	{
		ManualOnly = 0,
		Always = 1,
		Never = 2,
	}

	/// <summary>
	/// An uninitialized value of this type is ThrowException, because that member is 0.
	/// </summary>
	public enum DependencyCircularityDetectedAction
	{
		ThrowException = 0,
		RemoveDependency = 1,
	}

	public enum DependencyCircularityType
	{
		TaskDependsOnSelf = 0,
		TaskDependsOnDependent = 1,
		TaskDependsOnDescendant = 2,
		CircularDependency = 3,
	}

	/// <summary>
	/// NotACommand is 0, the default of any unset value; the real commands run from 1 to 32 with no
	/// gaps.
	/// </summary>
	public enum GanttCommandId
	{
		NotACommand = 0,
		IndentTask = 1,
		OutdentTask = 2,
		ChangeTaskToManual = 3,
		ChangeTaskToAutomatic = 4,
		HideSubtasks = 5,
		ShowSubtasks = 6,
		ClearSort = 7,
		ScrollToProjectStart = 8,
		ScrollToProjectFinish = 9,
		ScrollToTaskStart = 10,
		ScrollToTaskFinish = 11,
		ScrollToNextTimescaleItem = 12,
		ScrollToPreviousTimescaleItem = 13,
		ScrollToNextTimescalePage = 14,
		ScrollToPreviousTimescalePage = 15,
		ChangeTaskToInactive = 16,
		ChangeTaskToActive = 17,
		ToggleTaskActive = 18,
		HideColumn = 19,
		InsertColumn = 20,
		DeleteTask = 21,
		InsertTask = 22,
		AddTask = 23,
		AddSubtask = 24,
		DeleteLink = 25,
		ChangeViewTable = 26,
		CalculateProject = 27,
		RespectLinks = 28,
		CancelTaskBarDrag = 29,
		EnterEditMode = 30,
		ExitEditModeAndAcceptChanges = 31,
		ExitEditModeAndDiscardChanges = 32,
	}

	public enum GanttContextMenuArea
	{
		ColumnHeader = 0,
		Row = 1,
		RowSelectorHeader = 2,
		Cell = 3,
		Task = 4,
		TaskDependency = 5,
		Grid = 6,
		TimescaleHeader = 7,
		TimescaleBandHeader = 8,
		TimescaleArea = 9,
	}

	/// <summary>
	/// Each member except All is a distinct power of two from 1 to 512, so states combine with
	/// bitwise OR and are tested by masking.
	/// </summary>
	[Flags]
	public enum GanttStates : long
	{
		IsInEditMode = 1L,
		Project = 2L,
		ProjectTask = 4L,
		ProjectTasks = 8L,
		IsDraggingTaskBar = 16L,
		ProjectIsReadOnly = 32L,
		SelectedRows = 64L,
		SelectedCells = 128L,
		SelectedColumns = 256L,
		ActiveCell = 512L,
		/// <summary>
		/// 4294967295 is 2^32 - 1, so All sets the low 32 bits: every named flag (the highest is
		/// 512) plus bits that no member names.
		/// </summary>
		All = 4294967295L,
	}

	public enum GanttTaskBarDragOperation
	{
		MoveStartOnly = 0,
		MoveFinishOnly = 1,
		MoveTask = 2,
		MoveDeadline = 3,
		ChangePercentComplete = 4,
		ResizeTask = 5,
	}

	public enum GanttTaskBarRoundingBehavior
	{
		WhenProjectTimeZoneMatchesLocal = 0,
		Never = 1,
	}

	/// <summary>
	/// Null is 0, so a default ManualValueType is Null.
	/// </summary>
	public enum ManualValueType
	{
		Null = 0,
		Text = 1,
		Value = 2,
	}

	/// <summary>
	/// AddResource is 0, so an unset value of this type selects AddResource.
	/// </summary>
	public enum MissingResourceWarningAction
	{
		AddResource = 0,
		UseResource = 1,
		RemoveResource = 2,
		ThrowException = 3,
		Cancel = 4,
	}

	public enum NonWorkingTimeHighlightStyle
	{
		TimescaleIntervalsWithoutWorkingHours = 0,
		ActualNonWorkingHours = 1,
		None = 2,
	}

	public enum ProjectCalendarProperty
	{
		UniqueId = 0,
		DisplayName = 1,
		BaseCalendarId = 2,
		IsBaseCalendar = 3,
		DaysOfWeek = 4,
		Exceptions = 5,
		WorkWeeks = 6,
	}

	public enum ProjectColumnProperty
	{
		Id = 0,
		Key = 1,
		AllowHide = 2,
		AllowMove = 3,
		AllowResize = 4,
		AllowShow = 5,
		HeaderTemplate = 6,
		HeaderText = 7,
		HeaderTextHorizontalAlignment = 8,
		HeaderTextVerticalAlignment = 9,
		IsReadOnly = 10,
		MaxWidth = 11,
		MinWidth = 12,
		Width = 13,
	}

	public enum ProjectDateProperty
	{
		Start = 0,
		Finish = 1,
	}

	/// <summary>
	/// Units pair as a plain member followed by its Elapsed member, from 1 to 12. Values 13 to 18
	/// are unassigned, so Percent and ElapsedPercent sit at 19 and 20, and casting an int in that
	/// gap gives an unnamed value.
	/// </summary>
	public enum ProjectDurationFormat
	{
		Null = 0,
		Seconds = 1,
		ElapsedSeconds = 2,
		Minutes = 3,
		ElapsedMinutes = 4,
		Hours = 5,
		ElapsedHours = 6,
		Days = 7,
		ElapsedDays = 8,
		Weeks = 9,
		ElapsedWeeks = 10,
		Months = 11,
		ElapsedMonths = 12,
		Percent = 19,
		ElapsedPercent = 20,
	}

	internal enum ProjectFeature
	{
		ManualTasks = 0,
		PercentComplete = 1,
		Predecessors = 2,
		EstimatedTaskDurations = 3,
		Resources = 4,
	}

	public enum ProjectResourceProperty
	{
		UniqueId = 0,
		DisplayName = 1,
	}

	public enum ProjectTableCreationType
	{
		EntryTaskTable = 0,
		ConstraintDatesTaskTable = 1,
		ScheduleTaskTable = 2,
	}

	public enum ProjectTableProperty
	{
		Key = 0,
		ColumnIds = 1,
		DateStringFormat = 2,
		ShowInMenu = 3,
		AllowHideColumn = 4,
		AllowMoveColumn = 5,
		AllowResizeColumn = 6,
		AllowShowColumn = 7,
		ColumnHeaderTemplate = 8,
		ColumnHeaderTextHorizontalAlignment = 9,
		ColumnHeaderTextVerticalAlignment = 10,
		IsColumnReadOnly = 11,
		MaxColumnWidth = 12,
		MinColumnWidth = 13,
	}

	/// <summary>
	/// Each member's SRDescription key is TaskConstraintType_ followed by that member's own name.
	/// AsSoonAsPossible is 0 and is therefore the default.
	/// </summary>
	public enum ProjectTaskConstraintType
	{
		[SRDescription("TaskConstraintType_AsSoonAsPossible")]
		AsSoonAsPossible = 0,
		[SRDescription("TaskConstraintType_AsLateAsPossible")]
		AsLateAsPossible = 1,
		[SRDescription("TaskConstraintType_MustStartOn")]
		MustStartOn = 2,
		[SRDescription("TaskConstraintType_MustFinishOn")]
		MustFinishOn = 3,
		[SRDescription("TaskConstraintType_StartNoEarlierThan")]
		StartNoEarlierThan = 4,
		[SRDescription("TaskConstraintType_StartNoLaterThan")]
		StartNoLaterThan = 5,
		[SRDescription("TaskConstraintType_FinishNoEarlierThan")]
		FinishNoEarlierThan = 6,
		[SRDescription("TaskConstraintType_FinishNoLaterThan")]
		FinishNoLaterThan = 7,
	}

	public enum ProjectTaskConstraintWarningAction
	{
		DoNotModifyConstraint = 0,
		ModifyConstraint = 1,
		Cancel = 2,
	}

	public enum ProjectTaskConstraintWarningType
	{
		ChangeConstraintType = 0,
		ConstraintConflictsWithSubtaskConstraint = 1,
		PossibleFutureConflict = 2,
	}

	/// <summary>
	/// Start and Finish have the same values, 0 and 1, as in ProjectDateProperty. These are still
	/// separate types, so converting between them takes an explicit cast.
	/// </summary>
	public enum ProjectTaskDateProperty
	{
		Start = 0,
		Finish = 1,
		ActualFinish = 2,
		ActualStart = 3,
		ConstraintDate = 4,
		Deadline = 5,
		EarlyFinish = 6,
		EarlyStart = 7,
		LateFinish = 8,
		LateStart = 9,
		ScheduledFinish = 10,
		ScheduledStart = 11,
		CalculatedStart = 12,
		CalculatedFinish = 13,
		CompleteThrough = 14,
	}

	public enum ProjectTaskDependencyLineType
	{
		None = 0,
		Indirect = 1,
		Direct = 2,
	}

	public enum ProjectTaskInNonWorkingDayWarningAction
	{
		MoveToWorkingDay = 0,
		AddExceptionToCalendar = 1,
		Cancel = 2,
	}

	public enum ProjectTaskInNonWorkingDayWarningType
	{
		TaskFinishMovedToNonWorkingDay = 0,
		TaskStartMovedToNonWorkingDay = 1,
	}

	/// <summary>
	/// Members are in alphabetical order, so FinishToStart is 1, and a default value of this type
	/// is FinishToFinish.
	/// </summary>
	public enum ProjectTaskLinkType
	{
		FinishToFinish = 0,
		FinishToStart = 1,
		StartToFinish = 2,
		StartToStart = 3,
	}

	/// <summary>
	/// Each Inactive member is its active counterpart plus 5: for example, DisplayManuallyScheduled
	/// 0 maps to DisplayInactiveManuallyScheduled 5, and EditAutomaticallyScheduled 4 maps to
	/// EditInactiveAutomaticallyScheduled 9. ToolTip stands alone at 10.
	/// </summary>
	public enum ProjectTaskModeResource
	{
		DisplayManuallyScheduled = 0,
		DisplayManuallyScheduledPlaceholder = 1,
		DisplayAutomaticallyScheduled = 2,
		EditManuallyScheduled = 3,
		EditAutomaticallyScheduled = 4,
		DisplayInactiveManuallyScheduled = 5,
		DisplayInactiveManuallyScheduledPlaceholder = 6,
		DisplayInactiveAutomaticallyScheduled = 7,
		EditInactiveManuallyScheduled = 8,
		EditInactiveAutomaticallyScheduled = 9,
		ToolTip = 10,
	}
}
