/*
 * Declares the contract every project task exposes. It covers the scheduling values that the task
 * model computes or accepts (start, finish, durations, slack, constraints, manual values, outline
 * position) along with a long set of plain string, date, numeric and cost fields that implementers
 * store as given. Members with only a getter are read-only through this interface, and Tasks
 * exposes child tasks as a read-only sequence. The gantt's row indent provider uses OutlineLevel,
 * IsSummary, IsExpanded and Project to indent rows and to show and toggle expansion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Schedules
{
	public interface IProjectTask
	{
		/// <summary>
		/// ActualDuration and RemainingDuration use ProjectDuration, while ProjDuration,
		/// ProjActualDuration and ProjRemainingDuration further down are plain decimals, so the two
		/// groups are not interchangeable without conversion.
		/// </summary>
		ProjectDuration ActualDuration { get; set; }
		DateTime? ActualFinish { get; set; }
		DateTime? ActualStart { get; set; }
		string RefId { get; set; }
		string ProjectName { get; set; }
		string ProjectFileType { get; set; }
		/// <summary>
		/// UDF01_TYPE through UDF010_TYPE and the matching _CODE members form ten string pairs. The
		/// tenth pair is named UDF010_TYPE and UDF010_CODE, and implementers must use those exact
		/// names.
		/// </summary>
		string UDF01_TYPE { get; set; }
		string UDF02_TYPE { get; set; }
		string UDF03_TYPE { get; set; }
		string UDF04_TYPE { get; set; }
		string UDF05_TYPE { get; set; }
		string UDF06_TYPE { get; set; }
		string UDF07_TYPE { get; set; }
		string UDF08_TYPE { get; set; }
		string UDF09_TYPE { get; set; }
		string UDF010_TYPE { get; set; }
		string UDF01_CODE { get; set; }
		string UDF02_CODE { get; set; }
		string UDF03_CODE { get; set; }
		string UDF04_CODE { get; set; }
		string UDF05_CODE { get; set; }
		string UDF06_CODE { get; set; }
		string UDF07_CODE { get; set; }
		string UDF08_CODE { get; set; }
		string UDF09_CODE { get; set; }
		string UDF010_CODE { get; set; }
		DateTime? ProjectLastUpdated { get; set; }
		DateTime? ActualStartModified { get; set; }
		DateTime? ActualFinishModified { get; set; }
		DateTime? EarlyStartDate { get; set; }
		DateTime? EarlyFinishDate { get; set; }
		DateTime? LateStartDate { get; set; }
		DateTime? LateFinishDate { get; set; }
		DateTime? ActivityStartDate { get; set; }
		DateTime? ActivityFinishDate { get; set; }
		string UniqueTaskId { get; set; }
		string PredecessorTaskIdList { get; set; }
		string UniqueRefID { get; set; }
		decimal ProjDuration { get; set; }
		decimal ProjActualDuration { get; set; }
		decimal ProjRemainingDuration { get; set; }
		string ProjGUID { get; set; }
		int ProjID { get; set; }
		int WbsID { get; set; }
		string ProjectID { get; set; }
		DateTime? MustFinishBy { get; set; }
		string AddedBy { get; set; }
		DateTime? DateAdded { get; set; }
		DateTime? LastUpdated { get; set; }
		DateTime? DataDate { get; set; }
		double OriginalBudget { get; set; }
		int ParentWBS { get; set; }
		DateTime? BaselineStartDate { get; set; }
		DateTime? BaselineFinishDate { get; set; }
		double BaselineDuration { get; set; }
		double TotalFloat { get; set; }
		double ActualLaborCost { get; set; }
		double ActualLaborUnit { get; set; }
		double ActualmaterialCost { get; set; }
		double ActualNonLabourCost { get; set; }
		double ActualNonLabourUnit { get; set; }
		double ActualExpenseCost { get; set; }
		string ProjectType { get; set; }
		string Location { get; set; }
		int DefaultCalendar { get; set; }
		string WBSCode { get; set; }
		string WBSName { get; set; }
		string ActivityStatus { get; set; }
		/// <summary>
		/// Nullable numeric members such as this one can report no value as null, unlike the
		/// non-nullable doubles above, which can only fall back to 0.
		/// </summary>
		double? OriginalDuration { get; set; }
		string DurationType { get; set; }
		string PrimaryConstraint_Type { get; set; }
		DateTime? PrimaryConstraint_Date { get; set; }
		double? FreeFloat { get; set; }
		string FloatPath { get; set; }
		string ActivityCalendar { get; set; }
		string Critical { get; set; }
		string ActivityResources { get; set; }
		decimal? BudgetExpenseCost { get; set; }
		decimal? BudgetWorkCost { get; set; }
		decimal? BudgetMaterialCost { get; set; }
		decimal? BudgetEquipmentCost { get; set; }
		decimal? BudgetCost { get; set; }
		decimal? AtualWorkCost { get; set; }
		decimal? ActualEquipmentCost { get; set; }
		decimal? ActualCost { get; set; }
		decimal? AtCompletionExpenseCost { get; set; }
		decimal? AtCompletionWorkCost { get; set; }
		decimal? AtCompletionMaterialCost { get; set; }
		decimal? AtCompletionEquipmentCost { get; set; }
		decimal? AtCompletionCost { get; set; }
		decimal? RemainingExpenseCost { get; set; }
		decimal? RemainingWorkCost { get; set; }
		decimal? RemainingMaterialCost { get; set; }
		decimal? RemainingEquipmentCost { get; set; }
		decimal? RemainingCost { get; set; }
		double? BudgetLaborUnit { get; set; }
		double? BudgetNonlaborUnit { get; set; }
		double? AtCompletionLaborUnit { get; set; }
		double? AtCompletionNonlaborUnit { get; set; }
		double? RemainingLaborUnit { get; set; }
		double? RemainingNonlaborUnit { get; set; }
		double? BaselingLaborUnit { get; set; }
		double? BaselingNonlaborUnit { get; set; }
		string ResourceID { get; set; }
		string ActivityPercentCompleteType { get; set; }
		int TaskWbsId { get; set; }
		int TaskId { get; set; }
		string ProjectFlagNode { get; set; }
		double Completion { get; set; }
		double UnitPercentComplete { get; set; }
		double PhysicalPercentComplete { get; set; }
		double SchedulePercentComplete { get; set; }
		string PrimaryResourceName { get; set; }
		string PredecessorList { get; set; }
		string SuccessorList { get; set; }

		/// <summary>
		/// Browsable(false) hides this property from design-time property grids but does not affect
		/// binding or code access; it is also get-only here.
		/// </summary>
		[Browsable(false)]
		DateTime? CalculatedFinish { get; }

		[Browsable(false)]
		DateTime? CalculatedStart { get; }

		DateTime? CompleteThrough { get; }
		DateTime? ConstraintDate { get; set; }
		ProjectTaskConstraintType ConstraintType { get; set; }
		DateTime? Deadline { get; set; }

		/// <summary>
		/// The value type is ProjectDurationFormat, whose Null member is 0, so an implementer that
		/// never sets this property reports Null.
		/// </summary>
		[Browsable(false)]
		ProjectDurationFormat DurationFormat { get; set; }

		DateTime? EarlyFinish { get; }
		DateTime? EarlyStart { get; }
		ProjectDuration FinishSlack { get; }
		ProjectDuration FreeSlack { get; }
		/// <summary>
		/// The Id is nullable and has only a getter, so callers cannot assign it through this
		/// interface and must handle a task that has no Id.
		/// </summary>
		int? Id { get; }

		/// <summary>
		/// DefaultValue(true) is metadata only and does not initialize anything, so an implementer
		/// must start IsActive as true itself. The same applies to IsManual below.
		/// </summary>
		[DefaultValue(true)]
		bool IsActive { get; set; }

		bool IsBarHidden { get; set; }
		bool IsCritical { get; }
		bool IsEstimated { get; set; }

		/// <summary>
		/// TaskExpandableInfoProvider reads and writes this property to show and toggle a row's
		/// expanded state, and it refreshes when the property changes.
		/// </summary>
		[Browsable(false)]
		bool IsExpanded { get; set; }

		[DefaultValue(true)]
		bool IsManual { get; set; }

		bool IsMarked { get; set; }
		bool IsMilestone { get; set; }
		bool IsPlaceholder { get; }

		[Browsable(false)]
		bool IsReadOnly { get; }

		/// <summary>
		/// The gantt shows a row's expansion indicator only when this property is true.
		/// </summary>
		bool IsSummary { get; }
		DateTime? LateFinish { get; }
		DateTime? LateStart { get; }
		ManualProjectDuration ManualDuration { get; set; }
		ManualDateTime ManualFinish { get; set; }
		ManualDateTime ManualStart { get; set; }
		string Notes { get; set; }
		/// <summary>
		/// The row indent is this value, plus 1 when the project's root task is visible.
		/// </summary>
		int OutlineLevel { get; }
		decimal PercentComplete { get; set; }
		string PredecessorsIdText { get; set; }

		/// <summary>
		/// The indent provider follows this property to listen to the task's project and its
		/// settings.
		/// </summary>
		[Browsable(false)]
		Project Project { get; }

		ProjectDuration RemainingDuration { get; set; }

		[Browsable(false)]
		ProjectTaskResourceCollection Resources { get; }

		string ResourcesText { get; set; }
		ProjectDuration ScheduledDuration { get; set; }
		/// <summary>
		/// ScheduledStart and ScheduledFinish are non-nullable, unlike the other task dates, so
		/// every implementer must always supply a value.
		/// </summary>
		DateTime ScheduledFinish { get; set; }
		DateTime ScheduledStart { get; set; }
		ProjectDuration StartSlack { get; }
		string SuccessorsIdText { get; set; }
		string TaskName { get; set; }

		[Browsable(false)]
		IEnumerable<IProjectTask> Tasks { get; }

		ProjectDuration TotalSlack { get; }
	}
}
