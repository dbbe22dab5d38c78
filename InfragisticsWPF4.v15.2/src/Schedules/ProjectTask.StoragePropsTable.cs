/*
 * Builds the property table for ProjectTask: a single Initialize override lists one TypedPropInfo
 * descriptor per stored value and hands them to the map supplied by the caller. Every descriptor
 * reads and writes through one shared storage retriever, so all of these values live in the task's
 * _storage object rather than in separate fields. Most entries are simple scalars, strings or
 * nullable dates copied by reference. A few collection and metadata entries instead carry a
 * factory, a value comparer and CopyMethod.Clone. Once the array is complete, FillMap and then
 * InitDefaultStorage run, in that order.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
	{
		#region StorageProps

		internal static partial class StorageProps
		{
			internal partial class Info : GanttStoragePropsInfo<ProjectTask>
			{
				/// <summary>
				/// Fills the supplied map in three steps: set up the shared retriever, build the
				/// descriptor array, then register it and initialise default storage. In the array,
				/// the fourth argument is a ProjectTaskProperty value for most entries and null for
				/// the trailing block that starts at Tasks. Value-type entries carry an explicit
				/// default such as true, false, 0, 0m, 0d or a default(...) struct. IsActive,
				/// IsEstimated, IsExpanded and IsManual are the bool entries that default to true.
				/// Among the listed descriptors, only ActualDuration passes a value converter,
				/// _projectDurationValueConverter.
				/// </summary>
				protected override void Initialize(Infragistics.IMap<int, PropInfo> map)
				{
					// The chained assignment stores the lambda in the _storageRetriever field and
					// keeps it in the local sr, which is passed to every descriptor below. The
					// lambda reads x._storage each time it is invoked instead of capturing a
					// storage instance. If a task's _storage reference is later replaced, every
					// property lookup follows the new object. Changing this lambda changes where
					// every listed property is read from and written to.
					Func<ProjectTask, IPropertyStorage<ProjectTask, int>> sr = _storageRetriever = x => x._storage;

					// The Tasks, Predecessors, Resources and Successors entries are marked true
					// and CopyMethod.Clone. Each gets a factory returning a new empty List and a
					// CollectionEqualityComparer, so two lists are compared by their elements
					// rather than by reference. Metadata follows the same pattern with
					// CreateHelper producing a DictionaryMetadataPropertyValueStore and a
					// DelegateEqualityComparer built from HasSameValues and GetHashCode.
					// BeginEditData and BeginEditData_OrigStorage hold IPropertyStorage instances
					// and use CopyMethod.Skip, so they are the entries excluded from copying.
					// Adding a property means adding its StorageProps id and one entry here with a
					// default that matches its type.
					PropInfo[] infos = new PropInfo[]
					{
						new TypedPropInfo<ProjectTask, string>(StorageProps.DataItemId, "DataItemId", sr, ProjectTaskProperty.DataItemId, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.TaskIds, "TaskIds", sr, ProjectTaskProperty.Tasks, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PredecessorIds, "PredecessorIds", sr, ProjectTaskProperty.Predecessors, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ResourceIds, "ResourceIds", sr, ProjectTaskProperty.Resources, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsActive, "IsActive", sr, ProjectTaskProperty.IsActive, false, null, CopyMethod.Reference, true, null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.ActualDuration, "ActualDuration", sr, ProjectTaskProperty.ActualDuration, false, _projectDurationValueConverter, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActualFinish, "ActualFinish", sr, ProjectTaskProperty.ActualFinish, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActualStart, "ActualStart", sr, ProjectTaskProperty.ActualStart, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ConstraintDate, "ConstraintDate", sr, ProjectTaskProperty.ConstraintDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectTaskConstraintType>(StorageProps.ConstraintType, "ConstraintType", sr, ProjectTaskProperty.ConstraintType, false, null, CopyMethod.Reference, ProjectTaskConstraintType.AsSoonAsPossible, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.Deadline, "Deadline", sr, ProjectTaskProperty.Deadline, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, TimeSpan?>(StorageProps.Duration, "Duration", sr, ProjectTaskProperty.Duration, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDurationFormat>(StorageProps.DurationFormat, "DurationFormat", sr, ProjectTaskProperty.DurationFormat, false, null, CopyMethod.Reference, ProjectDurationFormat.Null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.DurationText, "DurationText", sr, ProjectTaskProperty.DurationText, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsEstimated, "IsEstimated", sr, ProjectTaskProperty.IsEstimated, false, null, CopyMethod.Reference, true, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.Finish, "Finish", sr, ProjectTaskProperty.Finish, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.FinishText, "FinishText", sr, ProjectTaskProperty.FinishText, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsBarHidden, "IsBarHidden", sr, ProjectTaskProperty.IsBarHidden, false, null, CopyMethod.Reference, false, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsExpanded, "IsExpanded", sr, ProjectTaskProperty.IsExpanded, false, null, CopyMethod.Reference, true, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsManual, "IsManual", sr, ProjectTaskProperty.IsManual, false, null, CopyMethod.Reference, true, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsMarked, "IsMarked", sr, ProjectTaskProperty.IsMarked, false, null, CopyMethod.Reference, false, null, null, false, false),
						new TypedPropInfo<ProjectTask, bool>(StorageProps.IsMilestone, "IsMilestone", sr, ProjectTaskProperty.IsMilestone, false, null, CopyMethod.Reference, false, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.Notes, "Notes", sr, ProjectTaskProperty.Notes, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal>(StorageProps.PercentComplete, "PercentComplete", sr, ProjectTaskProperty.PercentComplete, false, null, CopyMethod.Reference, 0m, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.Start, "Start", sr, ProjectTaskProperty.Start, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.StartText, "StartText", sr, ProjectTaskProperty.StartText, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.TaskName, "TaskName", sr, ProjectTaskProperty.TaskName, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, MetadataPropertyValueStore>(StorageProps.Metadata, "Metadata", sr, null, true, null, CopyMethod.Clone, null, CreateHelper<ProjectTask, DictionaryMetadataPropertyValueStore>, new DelegateEqualityComparer<MetadataPropertyValueStore>(MetadataPropertyValueStore.HasSameValues, MetadataPropertyValueStore.GetHashCode), false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.RefId, "RefId", sr, ProjectTaskProperty.RefId, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjGUID, "ProjGUID", sr, ProjectTaskProperty.ProjGUID, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.ProjID, "ProjID", sr, ProjectTaskProperty.ProjID, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.WbsID, "WbsID", sr, ProjectTaskProperty.WbsID, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjectID, "ProjectID", sr, ProjectTaskProperty.ProjectID, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.MustFinishBy, "MustFinishBy", sr, ProjectTaskProperty.MustFinishBy, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.AddedBy, "AddedBy", sr, ProjectTaskProperty.AddedBy, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.DateAdded, "DateAdded", sr, ProjectTaskProperty.DateAdded, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.LastUpdated, "LastUpdated", sr, ProjectTaskProperty.LastUpdated, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.DataDate, "DataDate", sr, ProjectTaskProperty.DataDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.OriginalBudget, "OriginalBudget", sr, ProjectTaskProperty.OriginalBudget, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.ParentWBS, "ParentWBS", sr, ProjectTaskProperty.ParentWBS, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.BaselineStartDate, "BaselineStartDate", sr, ProjectTaskProperty.BaselineStartDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.BaselineFinishDate, "BaselineFinishDate", sr, ProjectTaskProperty.BaselineFinishDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.BaselineDuration, "BaselineDuration", sr, ProjectTaskProperty.BaselineDuration, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.TotalFloat, "TotalFloat", sr, ProjectTaskProperty.TotalFloat, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualLaborCost, "ActualLaborCost", sr, ProjectTaskProperty.ActualLaborCost, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualLaborUnit, "ActualLaborUnit", sr, ProjectTaskProperty.ActualLaborUnit, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualmaterialCost, "ActualmaterialCost", sr, ProjectTaskProperty.ActualmaterialCost, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualNonLabourCost, "ActualNonLabourCost", sr, ProjectTaskProperty.ActualNonLabourCost, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualNonLabourUnit, "ActualNonLabourUnit", sr, ProjectTaskProperty.ActualNonLabourUnit, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.ActualExpenseCost, "ActualExpenseCost", sr, ProjectTaskProperty.ActualExpenseCost, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjectType, "ProjectType", sr, ProjectTaskProperty.ProjectType, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.Location, "Location", sr, ProjectTaskProperty.Location, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.DefaultCalendar, "DefaultCalendar", sr, ProjectTaskProperty.DefaultCalendar, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActualStartModified, "ActualStartModified", sr, ProjectTaskProperty.ActualStartModified, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActualFinishModified, "ActualFinishModified", sr, ProjectTaskProperty.ActualFinishModified, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ProjectLastUpdated, "ProjectLastUpdated", sr, ProjectTaskProperty.ProjectLastUpdated, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal>(StorageProps.ProjDuration, "ProjDuration", sr, ProjectTaskProperty.ProjDuration, false, null, CopyMethod.Reference, 0m, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal>(StorageProps.ProjActualDuration, "ProjActualDuration", sr, ProjectTaskProperty.ProjActualDuration, false, null, CopyMethod.Reference, 0m, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal>(StorageProps.ProjRemainingDuration, "ProjRemainingDuration", sr, ProjectTaskProperty.ProjRemainingDuration, false, null, CopyMethod.Reference, 0m, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UniqueRefID, "UniqueRefID", sr, ProjectTaskProperty.UniqueRefID, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PredecessorTaskIdList, "PredecessorTaskIdList", sr, ProjectTaskProperty.PredecessorTaskIdList, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UniqueTaskId, "UniqueTaskId", sr, ProjectTaskProperty.UniqueTaskId, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.EarlyStartDate, "EarlyStartDate", sr, ProjectTaskProperty.EarlyStartDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.EarlyFinishDate, "EarlyFinishDate", sr, ProjectTaskProperty.EarlyFinishDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.LateStartDate, "LateStartDate", sr, ProjectTaskProperty.LateStartDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.LateFinishDate, "LateFinishDate", sr, ProjectTaskProperty.LateFinishDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActivityStartDate, "ActivityStartDate", sr, ProjectTaskProperty.ActivityStartDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.ActivityFinishDate, "ActivityFinishDate", sr, ProjectTaskProperty.ActivityFinishDate, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.WBSCode, "WBSCode", sr, ProjectTaskProperty.WBSCode, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.WBSName, "WBSName", sr, ProjectTaskProperty.WBSName, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjectName, "ProjectName", sr, ProjectTaskProperty.ProjectName, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ActivityStatus, "ActivityStatus", sr, ProjectTaskProperty.ActivityStatus, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.OriginalDuration, "OriginalDuration", sr, ProjectTaskProperty.OriginalDuration, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.DurationType, "DurationType", sr, ProjectTaskProperty.DurationType, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PrimaryConstraint_Type, "PrimaryConstraint_Type", sr, ProjectTaskProperty.PrimaryConstraint_Type, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.PrimaryConstraint_Date, "PrimaryConstraint_Date", sr, ProjectTaskProperty.PrimaryConstraint_Date, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.FreeFloat, "FreeFloat", sr, ProjectTaskProperty.FreeFloat, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.FloatPath, "FloatPath", sr, ProjectTaskProperty.FloatPath, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ActivityCalendar, "ActivityCalendar", sr, ProjectTaskProperty.ActivityCalendar, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.Critical, "Critical", sr, ProjectTaskProperty.Critical, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ActivityResources, "Resources", sr, ProjectTaskProperty.ActivityResources, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.BudgetExpenseCost, "BudgetExpenseCost", sr, ProjectTaskProperty.BudgetExpenseCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.BudgetWorkCost, "BudgetWorkCost", sr, ProjectTaskProperty.BudgetWorkCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.BudgetMaterialCost, "BudgetMaterialCost", sr, ProjectTaskProperty.BudgetMaterialCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.BudgetEquipmentCost, "BudgetEquipmentCost", sr, ProjectTaskProperty.BudgetEquipmentCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.BudgetCost, "BudgetCost", sr, ProjectTaskProperty.BudgetCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtualWorkCost, "AtualWorkCost", sr, ProjectTaskProperty.AtualWorkCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.ActualEquipmentCost, "ActualEquipmentCost", sr, ProjectTaskProperty.ActualEquipmentCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.ActualCost, "ActualCost", sr, ProjectTaskProperty.ActualCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtCompletionExpenseCost, "AtCompletionExpenseCost", sr, ProjectTaskProperty.AtCompletionExpenseCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtCompletionWorkCost, "AtCompletionWorkCost", sr, ProjectTaskProperty.AtCompletionWorkCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtCompletionMaterialCost, "AtCompletionMaterialCost", sr, ProjectTaskProperty.AtCompletionMaterialCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtCompletionEquipmentCost, "AtCompletionEquipmentCost", sr, ProjectTaskProperty.AtCompletionEquipmentCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.AtCompletionCost, "AtCompletionCost", sr, ProjectTaskProperty.AtCompletionCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.RemainingExpenseCost, "RemainingExpenseCost", sr, ProjectTaskProperty.RemainingExpenseCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.RemainingWorkCost, "RemainingWorkCost", sr, ProjectTaskProperty.RemainingWorkCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.RemainingMaterialCost, "RemainingMaterialCost", sr, ProjectTaskProperty.RemainingMaterialCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.RemainingEquipmentCost, "RemainingEquipmentCost", sr, ProjectTaskProperty.RemainingEquipmentCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, decimal?>(StorageProps.RemainingCost, "RemainingCost", sr, ProjectTaskProperty.RemainingCost, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.BudgetLaborUnit, "BudgetLaborUnit", sr, ProjectTaskProperty.BudgetLaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.BudgetNonlaborUnit, "BudgetNonlaborUnit", sr, ProjectTaskProperty.BudgetNonlaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.AtCompletionLaborUnit, "AtCompletionLaborUnit", sr, ProjectTaskProperty.AtCompletionLaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.AtCompletionNonlaborUnit, "AtCompletionNonlaborUnit", sr, ProjectTaskProperty.AtCompletionNonlaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.RemainingLaborUnit, "RemainingLaborUnit", sr, ProjectTaskProperty.RemainingLaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.RemainingNonlaborUnit, "RemainingNonlaborUnit", sr, ProjectTaskProperty.RemainingNonlaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.BaselingLaborUnit, "BaselingLaborUnit", sr, ProjectTaskProperty.BaselingLaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double?>(StorageProps.BaselingNonlaborUnit, "BaselingNonlaborUnit", sr, ProjectTaskProperty.BaselingNonlaborUnit, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ResourceID, "ResourceID", sr, ProjectTaskProperty.ResourceID, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ActivityPercentCompleteType, "ActivityPercentCompleteType", sr, ProjectTaskProperty.ActivityPercentCompleteType, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.TaskWbsId, "TaskWbsId", sr, ProjectTaskProperty.TaskWbsId, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, int>(StorageProps.TaskId, "TaskId", sr, ProjectTaskProperty.TaskId, false, null, CopyMethod.Reference, 0, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjectFlagNode, "ProjectFlagNode", sr, ProjectTaskProperty.ProjectFlagNode, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.Completion, "Completion", sr, ProjectTaskProperty.Completion, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.UnitPercentComplete, "UnitPercentComplete", sr, ProjectTaskProperty.UnitPercentComplete, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.PhysicalPercentComplete, "PhysicalPercentComplete", sr, ProjectTaskProperty.PhysicalPercentComplete, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, double>(StorageProps.SchedulePercentComplete, "SchedulePercentComplete", sr, ProjectTaskProperty.SchedulePercentComplete, false, null, CopyMethod.Reference, 0d, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PrimaryResourceName, "PrimaryResourceName", sr, ProjectTaskProperty.PrimaryResourceName, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PredecessorList, "PredecessorList", sr, ProjectTaskProperty.PredecessorList, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.SuccessorList, "SuccessorList", sr, ProjectTaskProperty.SuccessorList, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF01_CODE, "UDF01_CODE", sr, ProjectTaskProperty.UDF01_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF02_CODE, "UDF02_CODE", sr, ProjectTaskProperty.UDF02_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF03_CODE, "UDF03_CODE", sr, ProjectTaskProperty.UDF03_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF04_CODE, "UDF04_CODE", sr, ProjectTaskProperty.UDF04_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF05_CODE, "UDF05_CODE", sr, ProjectTaskProperty.UDF05_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF06_CODE, "UDF06_CODE", sr, ProjectTaskProperty.UDF06_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF07_CODE, "UDF07_CODE", sr, ProjectTaskProperty.UDF07_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF08_CODE, "UDF08_CODE", sr, ProjectTaskProperty.UDF08_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF09_CODE, "UDF09_CODE", sr, ProjectTaskProperty.UDF09_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF010_CODE, "UDF010_CODE", sr, ProjectTaskProperty.UDF010_CODE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF01_TYPE, "UDF01_TYPE", sr, ProjectTaskProperty.UDF01_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF02_TYPE, "UDF02_TYPE", sr, ProjectTaskProperty.UDF02_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF03_TYPE, "UDF03_TYPE", sr, ProjectTaskProperty.UDF03_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF04_TYPE, "UDF04_TYPE", sr, ProjectTaskProperty.UDF04_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF05_TYPE, "UDF05_TYPE", sr, ProjectTaskProperty.UDF05_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF06_TYPE, "UDF06_TYPE", sr, ProjectTaskProperty.UDF06_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF07_TYPE, "UDF07_TYPE", sr, ProjectTaskProperty.UDF07_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF08_TYPE, "UDF08_TYPE", sr, ProjectTaskProperty.UDF08_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF09_TYPE, "UDF09_TYPE", sr, ProjectTaskProperty.UDF09_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.UDF010_TYPE, "UDF010_TYPE", sr, ProjectTaskProperty.UDF010_TYPE, false, null, CopyMethod.Reference, null, null, null, false, false),

						new TypedPropInfo<ProjectTask, IList<ProjectTask>>(StorageProps.Tasks, "Tasks", sr, null, true, null, CopyMethod.Clone, null, ii => new List<ProjectTask>(), new CollectionEqualityComparer<IList<ProjectTask>, ProjectTask>(), false, false),
						new TypedPropInfo<ProjectTask, IList<ProjectTaskDependency>>(StorageProps.Predecessors, "Predecessors", sr, null, true, null, CopyMethod.Clone, null, ii => new List<ProjectTaskDependency>(), new CollectionEqualityComparer<IList<ProjectTaskDependency>, ProjectTaskDependency>(), false, false),
						new TypedPropInfo<ProjectTask, IList<ProjectTaskResource>>(StorageProps.Resources, "Resources", sr, null, true, null, CopyMethod.Clone, null, ii => new List<ProjectTaskResource>(), new CollectionEqualityComparer<IList<ProjectTaskResource>, ProjectTaskResource>(), false, false),
						new TypedPropInfo<ProjectTask, ManualDateTime>(StorageProps.ManualStart, "ManualStart", sr, null, false, null, CopyMethod.Reference, default(ManualDateTime), null, null, false, false),
						new TypedPropInfo<ProjectTask, ManualDateTime>(StorageProps.ManualFinish, "ManualFinish", sr, null, false, null, CopyMethod.Reference, default(ManualDateTime), null, null, false, false),
						new TypedPropInfo<ProjectTask, ManualProjectDuration>(StorageProps.ManualDuration, "ManualDuration", sr, null, false, null, CopyMethod.Reference, default(ManualProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.EarlyFinish, "EarlyFinish", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.EarlyStart, "EarlyStart", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.LateFinish, "LateFinish", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.LateStart, "LateStart", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.StartSlack, "StartSlack", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.FinishSlack, "FinishSlack", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.FreeSlack, "FreeSlack", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.TotalSlack, "TotalSlack", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.RemainingDuration, "RemainingDuration", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, ProjectDuration>(StorageProps.ScheduledDuration, "ScheduledDuration", sr, null, false, null, CopyMethod.Reference, default(ProjectDuration), null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime>(StorageProps.ScheduledFinish, "ScheduledFinish", sr, null, false, null, CopyMethod.Reference, default(DateTime), null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime>(StorageProps.ScheduledStart, "ScheduledStart", sr, null, false, null, CopyMethod.Reference, default(DateTime), null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.PreviouslySetValue, "PreviouslySetValue", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.CalculatedStart, "CalculatedStart", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.CalculatedFinish, "CalculatedFinish", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, DateTime?>(StorageProps.CompleteThrough, "CompleteThrough", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, InternalFlags>(StorageProps.Flags_Masked, "Flags_Masked", sr, null, false, null, CopyMethod.Reference, default(InternalFlags), null, null, false, false),
						new TypedPropInfo<ProjectTask, IList<ProjectTaskDependency>>(StorageProps.Successors, "Successors", sr, null, true, null, CopyMethod.Clone, null, ii => new List<ProjectTaskDependency>(), new CollectionEqualityComparer<IList<ProjectTaskDependency>, ProjectTaskDependency>(), false, false),
						new TypedPropInfo<ProjectTask, ProjectTask>(StorageProps.Parent, "Parent", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, IPropertyStorage<ProjectTask, int>>(StorageProps.BeginEditData, "BeginEditData", sr, null, false, null, CopyMethod.Skip, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, IPropertyStorage<ProjectTask, int>>(StorageProps.BeginEditData_OrigStorage, "BeginEditData_OrigStorage", sr, null, false, null, CopyMethod.Skip, null, null, null, false, false),
						new TypedPropInfo<ProjectTask, string>(StorageProps.ProjectFileType, "ProjectFileType", sr, null, false, null, CopyMethod.Reference, null, null, null, false, false)
					};

					// Runs only after the array is fully built, passing every descriptor together
					// with the map given to Initialize. The order of entries in the array is the
					// order FillMap receives them.
					FillMap(infos, map);

					// Called last, after FillMap has received the complete descriptor set, so
					// anything it sets up can draw on every entry registered above.
					InitDefaultStorage();

				}


			}
		}

		#endregion // StorageProps
	}
}
