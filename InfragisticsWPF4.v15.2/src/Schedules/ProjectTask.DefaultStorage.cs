/*
 * Sets up the default per-property storage for ProjectTask: one map from integer StorageProps ids
 * to store objects that each know how to read, and mostly also write, one value on a task
 * instance. Most entries wrap a getter lambda and a setter lambda over a ProjectTask member; four
 * collection entries have only a getter, four id index entries use DictionaryPropertyStore, and
 * three entries take a store built by their own descriptor in Props. When every entry is in the
 * map, it is wrapped in a PropertyStorage whose change listener is this Info object, and six
 * schedule ids are then flagged in the begin-edit exemption map.
 */
namespace Infragistics.Controls.Schedules
{
    using Infragistics;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A class representing a task within a Gantt chart.
    /// </summary>
    public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
    {
        #region StorageProps

        internal static partial class StorageProps {
            internal partial class Info : GanttStoragePropsInfo<ProjectTask>
            {	
				/// <summary>
				/// Does all its work in one pass: populate propStores, build _defaultStorage from
				/// it, then record the exemptions. It returns nothing; its results are the
				/// assignment to _defaultStorage and the entries set in _beginEditPropExcemptions.
				/// </summary>
				private void InitDefaultStorage()
				{
					// Keys are StorageProps ids and values are stores; the int key type here has
					// to agree with the second type argument of the PropertyStorage<ProjectTask,
					// int> built from this map at the end.
					IMap<int, IPropertyStore> propStores = 
						MapsFactory.CreateMapHelper<int, IPropertyStore>();
					
					//// Indexes
					
					propStores[StorageProps.DataItemId] = new DictionaryPropertyStore<ProjectTask, string>();
					// DataItemId and these three id entries are DictionaryPropertyStore instances
					// built with no getter or setter, so unlike the delegate stores below, their
					// values are not read from or written to any ProjectTask member.
					propStores[StorageProps.TaskIds] = new DictionaryPropertyStore<ProjectTask, string>();
					propStores[StorageProps.PredecessorIds] = new DictionaryPropertyStore<ProjectTask, string>();
					propStores[StorageProps.ResourceIds] = new DictionaryPropertyStore<ProjectTask, string>();
					
					//// Properties
					
					propStores[StorageProps.IsActive] = CreateDelegateStore<bool>(
						(i) => i.IsActive
						, (i, v) => i.IsActive = v
						);

					// Each delegate store pairs a getter and a setter over the task instance i.
					// The setter assigns the task's property, so any logic in that property's set
					// accessor runs on every write through storage. The type argument,
					// ProjectDuration here, has to match the property's declared type or the
					// lambdas do not compile.
					propStores[StorageProps.ActualDuration] = CreateDelegateStore<ProjectDuration>(
						(i) => i.ActualDuration
						, (i, v) => i.ActualDuration = v
						);

					// ActualFinish and ActualStart are DateTime?, so null passes through the store
					// in both directions as the absence of a date.
					propStores[StorageProps.ActualFinish] = CreateDelegateStore<DateTime?>(
						(i) => i.ActualFinish
						, (i, v) => i.ActualFinish = v
						);

					propStores[StorageProps.ActualStart] = CreateDelegateStore<DateTime?>(
						(i) => i.ActualStart
						, (i, v) => i.ActualStart = v
						);

					propStores[StorageProps.ConstraintDate] = CreateDelegateStore<DateTime?>(
						(i) => i.ConstraintDate
						, (i, v) => i.ConstraintDate = v
						);

					// The related ConstraintTypeHasBeenSet bit has no id of its own in this map;
					// in storage it travels as part of _flags under the Flags_Masked entry.
					propStores[StorageProps.ConstraintType] = CreateDelegateStore<ProjectTaskConstraintType>(
						(i) => i.ConstraintType
						, (i, v) => i.ConstraintType = v
						);

					propStores[StorageProps.Deadline] = CreateDelegateStore<DateTime?>(
						(i) => i.Deadline
						, (i, v) => i.Deadline = v
						);

					// Duration is a TimeSpan? while ActualDuration, the slack values and
					// ScheduledDuration use ProjectDuration, so moving a value between these
					// stores needs a conversion; they cannot be swapped through the storage as
					// they are.
					propStores[StorageProps.Duration] = CreateDelegateStore<TimeSpan?>(
						(i) => i.Duration
						, (i, v) => i.Duration = v
						);

					propStores[StorageProps.DurationFormat] = CreateDelegateStore<ProjectDurationFormat>(
						(i) => i.DurationFormat
						, (i, v) => i.DurationFormat = v
						);

					// DurationText is one of six ids listed in the exempts array at the end, along
					// with Duration, Start, StartText, Finish and FinishText; another value and
					// text pair meant to be treated the same way has to be added to that array as
					// well.
					propStores[StorageProps.DurationText] = CreateDelegateStore<string>(
						(i) => i.DurationText
						, (i, v) => i.DurationText = v
						);

					// IsEstimated is stored through its property alone; the IsEstimatedHasBeenSet
					// bit has no id here and is kept inside _flags under Flags_Masked.
					propStores[StorageProps.IsEstimated] = CreateDelegateStore<bool>(
						(i) => i.IsEstimated
						, (i, v) => i.IsEstimated = v
						);

					// Finish, like Start below, is nullable here, whereas ScheduledFinish and
					// ScheduledStart further down are plain DateTime and cannot carry null.
					propStores[StorageProps.Finish] = CreateDelegateStore<DateTime?>(
						(i) => i.Finish
						, (i, v) => i.Finish = v
						);

					propStores[StorageProps.FinishText] = CreateDelegateStore<string>(
						(i) => i.FinishText
						, (i, v) => i.FinishText = v
						);

					propStores[StorageProps.IsBarHidden] = CreateDelegateStore<bool>(
						(i) => i.IsBarHidden
						, (i, v) => i.IsBarHidden = v
						);

					propStores[StorageProps.IsExpanded] = CreateDelegateStore<bool>(
						(i) => i.IsExpanded
						, (i, v) => i.IsExpanded = v
						);

					propStores[StorageProps.IsManual] = CreateDelegateStore<bool>(
						(i) => i.IsManual
						, (i, v) => i.IsManual = v
						);

					propStores[StorageProps.IsMarked] = CreateDelegateStore<bool>(
						(i) => i.IsMarked
						, (i, v) => i.IsMarked = v
						);

					// As with IsEstimated, the companion IsMilestoneHasBeenSet bit is not a
					// separate entry; it is part of _flags and reaches this storage only under
					// Flags_Masked.
					propStores[StorageProps.IsMilestone] = CreateDelegateStore<bool>(
						(i) => i.IsMilestone
						, (i, v) => i.IsMilestone = v
						);

					propStores[StorageProps.Notes] = CreateDelegateStore<string>(
						(i) => i.Notes
						, (i, v) => i.Notes = v
						);

					// PercentComplete is decimal, while Completion, UnitPercentComplete,
					// PhysicalPercentComplete and SchedulePercentComplete near the end are double,
					// so values copied between these stores need an explicit cast.
					propStores[StorageProps.PercentComplete] = CreateDelegateStore<decimal>(
						(i) => i.PercentComplete
						, (i, v) => i.PercentComplete = v
						);

					propStores[StorageProps.Rollup] = CreateDelegateStore<bool>(
						(i) => i.Rollup
						, (i, v) => i.Rollup = v
						);

					propStores[StorageProps.Start] = CreateDelegateStore<DateTime?>(
						(i) => i.Start
						, (i, v) => i.Start = v
						);

					propStores[StorageProps.StartText] = CreateDelegateStore<string>(
						(i) => i.StartText
						, (i, v) => i.StartText = v
						);

					propStores[StorageProps.TaskName] = CreateDelegateStore<string>(
						(i) => i.TaskName
						, (i, v) => i.TaskName = v
						);

					// Metadata is not tied to a task member: its store comes from the descriptor
					// for that id in Props via CreateStore, so how the value is held is decided
					// there. This line relies on Props already holding an entry for Metadata.
					propStores[StorageProps.Metadata] = Props[StorageProps.Metadata].CreateStore();

					// Tasks is registered with a getter only, as are Predecessors, Resources and
					// Successors. With no setter lambda, the store can hand out the list the task
					// already exposes but has no delegate for assigning a different list to the
					// task.
					propStores[StorageProps.Tasks] = CreateDelegateStore<IList<ProjectTask>>(
						(i) => i.Tasks
						);

					propStores[StorageProps.Predecessors] = CreateDelegateStore<IList<ProjectTaskDependency>>(
						(i) => i.Predecessors
						);

					propStores[StorageProps.Resources] = CreateDelegateStore<IList<ProjectTaskResource>>(
						(i) => i.Resources
						);

					// ManualStart, ManualFinish and ManualDuration use ManualDateTime and
					// ManualProjectDuration rather than DateTime? or ProjectDuration, so they are
					// distinct members from Start, Finish and Duration and their stores cannot
					// exchange values directly.
					propStores[StorageProps.ManualStart] = CreateDelegateStore<ManualDateTime>(
						(i) => i.ManualStart
						, (i, v) => i.ManualStart = v
						);

					propStores[StorageProps.ManualFinish] = CreateDelegateStore<ManualDateTime>(
						(i) => i.ManualFinish
						, (i, v) => i.ManualFinish = v
						);

					propStores[StorageProps.ManualDuration] = CreateDelegateStore<ManualProjectDuration>(
						(i) => i.ManualDuration
						, (i, v) => i.ManualDuration = v
						);

					// EarlyFinish, EarlyStart, LateFinish and LateStart are nullable DateTime
					// values; the EarlyStartDate, EarlyFinishDate, LateStartDate and
					// LateFinishDate entries further down are separate members with their own ids,
					// not aliases of these.
					propStores[StorageProps.EarlyFinish] = CreateDelegateStore<DateTime?>(
						(i) => i.EarlyFinish
						, (i, v) => i.EarlyFinish = v
						);

					propStores[StorageProps.EarlyStart] = CreateDelegateStore<DateTime?>(
						(i) => i.EarlyStart
						, (i, v) => i.EarlyStart = v
						);

					propStores[StorageProps.LateFinish] = CreateDelegateStore<DateTime?>(
						(i) => i.LateFinish
						, (i, v) => i.LateFinish = v
						);

					propStores[StorageProps.LateStart] = CreateDelegateStore<DateTime?>(
						(i) => i.LateStart
						, (i, v) => i.LateStart = v
						);

					// All four slack entries share the ProjectDuration type; the TotalFloat and
					// FreeFloat entries later are double and double? and are separate members, so
					// nothing in this map keeps slack and float values in step.
					propStores[StorageProps.StartSlack] = CreateDelegateStore<ProjectDuration>(
						(i) => i.StartSlack
						, (i, v) => i.StartSlack = v
						);

					propStores[StorageProps.FinishSlack] = CreateDelegateStore<ProjectDuration>(
						(i) => i.FinishSlack
						, (i, v) => i.FinishSlack = v
						);

					propStores[StorageProps.FreeSlack] = CreateDelegateStore<ProjectDuration>(
						(i) => i.FreeSlack
						, (i, v) => i.FreeSlack = v
						);

					propStores[StorageProps.TotalSlack] = CreateDelegateStore<ProjectDuration>(
						(i) => i.TotalSlack
						, (i, v) => i.TotalSlack = v
						);

					propStores[StorageProps.RemainingDuration] = CreateDelegateStore<ProjectDuration>(
						(i) => i.RemainingDuration
						, (i, v) => i.RemainingDuration = v
						);

					propStores[StorageProps.ScheduledDuration] = CreateDelegateStore<ProjectDuration>(
						(i) => i.ScheduledDuration
						, (i, v) => i.ScheduledDuration = v
						);

					// ScheduledFinish and ScheduledStart are non-nullable DateTime, so reading
					// them through storage always yields a date, while Start and Finish can yield
					// null.
					propStores[StorageProps.ScheduledFinish] = CreateDelegateStore<DateTime>(
						(i) => i.ScheduledFinish
						, (i, v) => i.ScheduledFinish = v
						);

					propStores[StorageProps.ScheduledStart] = CreateDelegateStore<DateTime>(
						(i) => i.ScheduledStart
						, (i, v) => i.ScheduledStart = v
						);

					// Unlike its neighbours, this entry reads and writes the private field
					// _previouslySetValue directly, so no property accessor runs on either side.
					// The lambdas can reach a private field because Info is nested inside
					// ProjectTask.
					propStores[StorageProps.PreviouslySetValue] = CreateDelegateStore<string>(
						(i) => i._previouslySetValue
						, (i, v) => i._previouslySetValue = v
						);

					propStores[StorageProps.CalculatedStart] = CreateDelegateStore<DateTime?>(
						(i) => i.CalculatedStart
						, (i, v) => i.CalculatedStart = v
						);

					propStores[StorageProps.CalculatedFinish] = CreateDelegateStore<DateTime?>(
						(i) => i.CalculatedFinish
						, (i, v) => i.CalculatedFinish = v
						);

					propStores[StorageProps.CompleteThrough] = CreateDelegateStore<DateTime?>(
						(i) => i.CompleteThrough
						, (i, v) => i.CompleteThrough = v
						);

					// The getter returns all of _flags, but the setter merges: each bit in the
					// listed mask is taken from v and every other bit keeps the task's current
					// value. Example: if _flags holds IsSummary plus a bit U outside the mask and
					// v is IsCritical alone, the result is IsCritical | U, since IsSummary is in
					// the mask and absent from v while U comes from _flags. Both lists must name
					// the same flags: one only in the first could be set but never cleared through
					// this store, one only in the second would always be cleared.
					propStores[StorageProps.Flags_Masked] =
						CreateDelegateStore<InternalFlags>(
						  (i) => i._flags
						, (i, v) => i._flags = (InternalFlags.IsPlaceholder |
												  InternalFlags.IsSummary |
												  InternalFlags.NeedsVerification |
												  InternalFlags.ProcessingDirtyProps |
												  InternalFlags.RepositioningTask |
												  InternalFlags.IsCritical |
												  InternalFlags.EffortDriven |
												  InternalFlags.ConstraintTypeHasBeenSet |
												  InternalFlags.PreventValueSynchronization |
												  InternalFlags.InitializeTaskAfterProjectInitialization |
												  InternalFlags.IsMilestoneHasBeenSet |
												  InternalFlags.OutlineLevelNeedsVerification |
												  InternalFlags.IsLocked |
												  InternalFlags.IsAutoLeafOutsideProjectBounds |
												  InternalFlags.IsLoadingData |
												  InternalFlags.IsEstimatedHasBeenSet) & v |
												~(InternalFlags.IsPlaceholder |
												  InternalFlags.IsSummary |
												  InternalFlags.NeedsVerification |
												  InternalFlags.ProcessingDirtyProps |
												  InternalFlags.RepositioningTask |
												  InternalFlags.IsCritical |
												  InternalFlags.EffortDriven |
												  InternalFlags.ConstraintTypeHasBeenSet |
												  InternalFlags.PreventValueSynchronization |
												  InternalFlags.InitializeTaskAfterProjectInitialization |
												  InternalFlags.IsMilestoneHasBeenSet |
												  InternalFlags.OutlineLevelNeedsVerification |
												  InternalFlags.IsLocked |
												  InternalFlags.IsAutoLeafOutsideProjectBounds |
												  InternalFlags.IsLoadingData |
												  InternalFlags.IsEstimatedHasBeenSet) & i._flags);

					propStores[StorageProps.Successors] = CreateDelegateStore<IList<ProjectTaskDependency>>(
						(i) => i.Successors
						);

					// Parent is the only entry whose value type is ProjectTask itself; since
					// ProjectTask is a class, reads and writes pass task references, and the
					// setter can be handed null.
					propStores[StorageProps.Parent] = CreateDelegateStore<ProjectTask>(
						(i) => i.Parent
						, (i, v) => i.Parent = v
						);

					// BeginEditData and BeginEditData_OrigStorage, like Metadata, get stores made
					// by their own descriptors in Props, so both ids need entries in Props before
					// this method runs.
					propStores[StorageProps.BeginEditData] = Props[StorageProps.BeginEditData].CreateStore();
					propStores[StorageProps.BeginEditData_OrigStorage] = Props[StorageProps.BeginEditData_OrigStorage].CreateStore();

					propStores[StorageProps.RefId] = CreateDelegateStore<string>(
						(i) => i.RefId
						, (i, v) => i.RefId = v
						);

					propStores[StorageProps.ProjectLastUpdated] = CreateDelegateStore<DateTime?>(
						(i) => i.ProjectLastUpdated
						, (i, v) => i.ProjectLastUpdated = v
						);

					propStores[StorageProps.ActualStartModified] = CreateDelegateStore<DateTime?>(
												(i) => i.ActualStartModified
												, (i, v) => i.ActualStartModified = v
												);

					propStores[StorageProps.ActualFinishModified] = CreateDelegateStore<DateTime?>(
												(i) => i.ActualFinishModified
												, (i, v) => i.ActualFinishModified = v
												);

					propStores[StorageProps.EarlyStartDate] = CreateDelegateStore<DateTime?>(
											(i) => i.EarlyStartDate
											, (i, v) => i.EarlyStartDate = v
											);

					propStores[StorageProps.EarlyFinishDate] = CreateDelegateStore<DateTime?>(
												(i) => i.EarlyFinishDate
												, (i, v) => i.EarlyFinishDate = v
												);

					propStores[StorageProps.LateStartDate] = CreateDelegateStore<DateTime?>(
											(i) => i.LateStartDate
											, (i, v) => i.LateStartDate = v
											);

					propStores[StorageProps.LateFinishDate] = CreateDelegateStore<DateTime?>(
												(i) => i.LateFinishDate
												, (i, v) => i.LateFinishDate = v
												);

					propStores[StorageProps.ActivityStartDate] = CreateDelegateStore<DateTime?>(
												(i) => i.ActivityStartDate
												, (i, v) => i.ActivityStartDate = v
												);

					propStores[StorageProps.ActivityFinishDate] = CreateDelegateStore<DateTime?>(
												(i) => i.ActivityFinishDate
												, (i, v) => i.ActivityFinishDate = v
												);

					propStores[StorageProps.UniqueRefID] = CreateDelegateStore<string>(
												(i) => i.UniqueRefID
												, (i, v) => i.UniqueRefID = v
												);

					propStores[StorageProps.ProjectName] = CreateDelegateStore<string>(
												(i) => i.ProjectName
												, (i, v) => i.ProjectName = v
												);

					propStores[StorageProps.PredecessorTaskIdList] = CreateDelegateStore<string>(
												(i) => i.PredecessorTaskIdList
												, (i, v) => i.PredecessorTaskIdList = v
												);

					// UniqueTaskId is a string, while TaskId near the end is an int; they are
					// different members under different ids, so one cannot be read through the
					// other's store.
					propStores[StorageProps.UniqueTaskId] =
						CreateDelegateStore<string>(
						  (i) => i.UniqueTaskId
						, (i, v) => i.UniqueTaskId = v
						);

					// ProjDuration, ProjActualDuration and ProjRemainingDuration are plain
					// decimals rather than ProjectDuration, so they do not share a type with
					// ActualDuration or RemainingDuration and cannot be assigned across without
					// conversion.
					propStores[StorageProps.ProjDuration] = CreateDelegateStore<decimal>(
						(i) => i.ProjDuration
						, (i, v) => i.ProjDuration = v
						);

					propStores[StorageProps.ProjActualDuration] = CreateDelegateStore<decimal>(
												(i) => i.ProjActualDuration
												, (i, v) => i.ProjActualDuration = v
												);

					propStores[StorageProps.ProjRemainingDuration] = CreateDelegateStore<decimal>(
												(i) => i.ProjRemainingDuration
												, (i, v) => i.ProjRemainingDuration = v
												);

					propStores[StorageProps.ProjGUID] = CreateDelegateStore<string>(
												(i) => i.ProjGUID
												, (i, v) => i.ProjGUID = v
												);

					// ProjID, WbsID, ParentWBS, DefaultCalendar, TaskWbsId and TaskId are
					// non-nullable int, so their stores can never carry null the way the DateTime?
					// entries can.
					propStores[StorageProps.ProjID] = CreateDelegateStore<int>(
												(i) => i.ProjID
												, (i, v) => i.ProjID = v
												);

					propStores[StorageProps.WbsID] = CreateDelegateStore<int>(
												(i) => i.WbsID
												, (i, v) => i.WbsID = v
												);

					propStores[StorageProps.ProjectID] = CreateDelegateStore<string>(
												(i) => i.ProjectID
												, (i, v) => i.ProjectID = v
												);

					propStores[StorageProps.MustFinishBy] = CreateDelegateStore<DateTime?>(
												(i) => i.MustFinishBy
												, (i, v) => i.MustFinishBy = v
												);

					propStores[StorageProps.AddedBy] = CreateDelegateStore<string>(
												(i) => i.AddedBy
												, (i, v) => i.AddedBy = v
												);

					propStores[StorageProps.DateAdded] = CreateDelegateStore<DateTime?>(
												(i) => i.DateAdded
												, (i, v) => i.DateAdded = v
												);

					propStores[StorageProps.LastUpdated] =
						CreateDelegateStore<DateTime?>(
						  (i) => i.LastUpdated
						, (i, v) => i.LastUpdated = v
						);

					propStores[StorageProps.DataDate] = CreateDelegateStore<DateTime?>(
												(i) => i.DataDate
												, (i, v) => i.DataDate = v
												);

					// OriginalBudget is a non-nullable double, while the Budget cost entries later
					// are decimal?; the two groups differ both in numeric type and in whether null
					// can pass through.
					propStores[StorageProps.OriginalBudget] = CreateDelegateStore<double>(
												(i) => i.OriginalBudget
												, (i, v) => i.OriginalBudget = v
												);

					propStores[StorageProps.ParentWBS] = CreateDelegateStore<int>(
												(i) => i.ParentWBS
												, (i, v) => i.ParentWBS = v
												);

					propStores[StorageProps.BaselineStartDate] = CreateDelegateStore<DateTime?>(
												(i) => i.BaselineStartDate
												, (i, v) => i.BaselineStartDate = v
						);
					propStores[StorageProps.BaselineFinishDate] = CreateDelegateStore<DateTime?>(
												(i) => i.BaselineFinishDate
												, (i, v) => i.BaselineFinishDate = v
						);
					// BaselineDuration is a non-nullable double whereas OriginalDuration further
					// down is double?, so only the latter can be cleared to null through storage.
					propStores[StorageProps.BaselineDuration] = CreateDelegateStore<double>(
												(i) => i.BaselineDuration
												, (i, v) => i.BaselineDuration = v
						);

					// TotalFloat is double and FreeFloat later is double?, unlike TotalSlack and
					// FreeSlack above, which are ProjectDuration.
					propStores[StorageProps.TotalFloat] = CreateDelegateStore<double>(
											(i) => i.TotalFloat
											, (i, v) => i.TotalFloat = v
											);

					// The actual labour, material, non-labour and expense entries here are double,
					// while ActualCost and the other actual cost entries further down are
					// decimal?; moving values between them needs explicit casts, since decimal and
					// double do not convert implicitly.
					propStores[StorageProps.ActualLaborCost] = CreateDelegateStore<double>(
						(i) => i.ActualLaborCost
						, (i, v) => i.ActualLaborCost = v
						);

					propStores[StorageProps.ActualLaborUnit] = CreateDelegateStore<double>(
						(i) => i.ActualLaborUnit
						, (i, v) => i.ActualLaborUnit = v
						);

					propStores[StorageProps.ActualmaterialCost] = CreateDelegateStore<double>(
											(i) => i.ActualmaterialCost
											, (i, v) => i.ActualmaterialCost = v
											);

					propStores[StorageProps.ActualNonLabourCost] = CreateDelegateStore<double>(
												(i) => i.ActualNonLabourCost
												, (i, v) => i.ActualNonLabourCost = v
						);

					propStores[StorageProps.ActualNonLabourUnit] = CreateDelegateStore<double>(
												(i) => i.ActualNonLabourUnit
												, (i, v) => i.ActualNonLabourUnit = v
						);

					propStores[StorageProps.ActualExpenseCost] = CreateDelegateStore<double>(
												(i) => i.ActualExpenseCost
												, (i, v) => i.ActualExpenseCost = v
						);

					propStores[StorageProps.ProjectType] = CreateDelegateStore<string>(
												(i) => i.ProjectType
												, (i, v) => i.ProjectType = v
												);

					propStores[StorageProps.Location] = CreateDelegateStore<string>(
												(i) => i.Location
												, (i, v) => i.Location = v
						);

					// DefaultCalendar is an int while ActivityCalendar below is a string, so the
					// two calendar values cannot be exchanged through their stores.
					propStores[StorageProps.DefaultCalendar] = CreateDelegateStore<int>(
												(i) => i.DefaultCalendar
												, (i, v) => i.DefaultCalendar = v
												);

					propStores[StorageProps.WBSCode] = CreateDelegateStore<string>(
												(i) => i.WBSCode
												, (i, v) => i.WBSCode = v
												);

					propStores[StorageProps.WBSName] = CreateDelegateStore<string>(
												(i) => i.WBSName
												, (i, v) => i.WBSName = v
						);

					propStores[StorageProps.ActivityStatus] = CreateDelegateStore<string>(
												(i) => i.ActivityStatus
												, (i, v) => i.ActivityStatus = v
						);

					propStores[StorageProps.OriginalDuration] = CreateDelegateStore<double?>(
												(i) => i.OriginalDuration
												, (i, v) => i.OriginalDuration = v
												);

					propStores[StorageProps.DurationType] =
						CreateDelegateStore<string>(
						  (i) => i.DurationType
						, (i, v) => i.DurationType = v
						);

					propStores[StorageProps.PrimaryConstraint_Type] = CreateDelegateStore<string>(
												(i) => i.PrimaryConstraint_Type
												, (i, v) => i.PrimaryConstraint_Type = v
												);

					propStores[StorageProps.PrimaryConstraint_Date] = CreateDelegateStore<DateTime?>(
												(i) => i.PrimaryConstraint_Date
												, (i, v) => i.PrimaryConstraint_Date = v
												);

					propStores[StorageProps.FreeFloat] = CreateDelegateStore<double?>(
												(i) => i.FreeFloat
												, (i, v) => i.FreeFloat = v
												);

					propStores[StorageProps.FloatPath] = CreateDelegateStore<string>(
												(i) => i.FloatPath
												, (i, v) => i.FloatPath = v
												);

					propStores[StorageProps.ActivityCalendar] = CreateDelegateStore<string>(
												(i) => i.ActivityCalendar
												, (i, v) => i.ActivityCalendar = v
												);

					// Critical is a string member and is separate from the IsCritical bit in
					// _flags, which this map stores only under Flags_Masked.
					propStores[StorageProps.Critical] = CreateDelegateStore<string>(
												(i) => i.Critical
												, (i, v) => i.Critical = v
						);

					propStores[StorageProps.ActivityResources] = CreateDelegateStore<string>(
												(i) => i.ActivityResources
												, (i, v) => i.ActivityResources = v
						);

					// Every Budget, AtCompletion and Remaining cost entry, plus AtualWorkCost,
					// ActualEquipmentCost and ActualCost, is decimal?, so a null written through
					// any of them is passed on as null to the member's setter.
					propStores[StorageProps.BudgetExpenseCost] = CreateDelegateStore<decimal?>(
												(i) => i.BudgetExpenseCost
												, (i, v) => i.BudgetExpenseCost = v
						);

					propStores[StorageProps.BudgetWorkCost] = CreateDelegateStore<decimal?>(
												(i) => i.BudgetWorkCost
												, (i, v) => i.BudgetWorkCost = v
						);

					propStores[StorageProps.BudgetMaterialCost] = CreateDelegateStore<decimal?>(
												(i) => i.BudgetMaterialCost
												, (i, v) => i.BudgetMaterialCost = v
						);

					propStores[StorageProps.BudgetEquipmentCost] = CreateDelegateStore<decimal?>(
												(i) => i.BudgetEquipmentCost
												, (i, v) => i.BudgetEquipmentCost = v
						);

					propStores[StorageProps.BudgetCost] = CreateDelegateStore<decimal?>(
												(i) => i.BudgetCost
												, (i, v) => i.BudgetCost = v
						);

					propStores[StorageProps.AtualWorkCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtualWorkCost
												, (i, v) => i.AtualWorkCost = v
						);

					propStores[StorageProps.ActualEquipmentCost] = CreateDelegateStore<decimal?>(
												(i) => i.ActualEquipmentCost
												, (i, v) => i.ActualEquipmentCost = v
						);

					propStores[StorageProps.ActualCost] = CreateDelegateStore<decimal?>(
						(i) => i.ActualCost
						, (i, v) => i.ActualCost = v
						);

					propStores[StorageProps.AtCompletionExpenseCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtCompletionExpenseCost
												, (i, v) => i.AtCompletionExpenseCost = v
						);

					propStores[StorageProps.AtCompletionWorkCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtCompletionWorkCost
												, (i, v) => i.AtCompletionWorkCost = v
						);

					propStores[StorageProps.AtCompletionMaterialCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtCompletionMaterialCost
												, (i, v) => i.AtCompletionMaterialCost = v
						);

					propStores[StorageProps.AtCompletionEquipmentCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtCompletionEquipmentCost
												, (i, v) => i.AtCompletionEquipmentCost = v
						);

					propStores[StorageProps.AtCompletionCost] = CreateDelegateStore<decimal?>(
												(i) => i.AtCompletionCost
												, (i, v) => i.AtCompletionCost = v
						);

					propStores[StorageProps.RemainingExpenseCost] = CreateDelegateStore<decimal?>(
												(i) => i.RemainingExpenseCost
												, (i, v) => i.RemainingExpenseCost = v
						);

					propStores[StorageProps.RemainingWorkCost] = CreateDelegateStore<decimal?>(
												(i) => i.RemainingWorkCost
												, (i, v) => i.RemainingWorkCost = v
						);

					propStores[StorageProps.RemainingMaterialCost] = CreateDelegateStore<decimal?>(
												(i) => i.RemainingMaterialCost
												, (i, v) => i.RemainingMaterialCost = v
						);

					propStores[StorageProps.RemainingEquipmentCost] = CreateDelegateStore<decimal?>(
												(i) => i.RemainingEquipmentCost
												, (i, v) => i.RemainingEquipmentCost = v
						);

					propStores[StorageProps.RemainingCost] = CreateDelegateStore<decimal?>(
												(i) => i.RemainingCost
												, (i, v) => i.RemainingCost = v
						);

					// The labour and non-labour unit entries from here to BaselingNonlaborUnit are
					// double?, unlike ActualLaborUnit and ActualNonLabourUnit above, which are
					// non-nullable double.
					propStores[StorageProps.BudgetLaborUnit] = CreateDelegateStore<double?>(
												(i) => i.BudgetLaborUnit
												, (i, v) => i.BudgetLaborUnit = v
						);

					propStores[StorageProps.BudgetNonlaborUnit] = CreateDelegateStore<double?>(
												(i) => i.BudgetNonlaborUnit
												, (i, v) => i.BudgetNonlaborUnit = v
						);

					propStores[StorageProps.AtCompletionLaborUnit] = CreateDelegateStore<double?>(
												(i) => i.AtCompletionLaborUnit
												, (i, v) => i.AtCompletionLaborUnit = v
						);

					propStores[StorageProps.AtCompletionNonlaborUnit] = CreateDelegateStore<double?>(
												(i) => i.AtCompletionNonlaborUnit
												, (i, v) => i.AtCompletionNonlaborUnit = v
						);

					propStores[StorageProps.RemainingLaborUnit] = CreateDelegateStore<double?>(
												(i) => i.RemainingLaborUnit
												, (i, v) => i.RemainingLaborUnit = v
						);

					propStores[StorageProps.RemainingNonlaborUnit] = CreateDelegateStore<double?>(
												(i) => i.RemainingNonlaborUnit
												, (i, v) => i.RemainingNonlaborUnit = v
						);

					propStores[StorageProps.BaselingLaborUnit] = CreateDelegateStore<double?>(
						(i) => i.BaselingLaborUnit
						, (i, v) => i.BaselingLaborUnit = v
						);

					propStores[StorageProps.BaselingNonlaborUnit] = CreateDelegateStore<double?>(
												(i) => i.BaselingNonlaborUnit
												, (i, v) => i.BaselingNonlaborUnit = v
						);

					// ResourceID is a delegate store over a string member and is separate from the
					// ResourceIds index entry at the top, which is a DictionaryPropertyStore with
					// no task member behind it.
					propStores[StorageProps.ResourceID] = CreateDelegateStore<string>(
												(i) => i.ResourceID
												, (i, v) => i.ResourceID = v
						);

					propStores[StorageProps.ActivityPercentCompleteType] = CreateDelegateStore<string>(
												(i) => i.ActivityPercentCompleteType
												, (i, v) => i.ActivityPercentCompleteType = v
						);

					propStores[StorageProps.TaskWbsId] =
						CreateDelegateStore<int>(
						  (i) => i.TaskWbsId
						, (i, v) => i.TaskWbsId = v
						);

					propStores[StorageProps.TaskId] =
						CreateDelegateStore<int>(
						  (i) => i.TaskId
						, (i, v) => i.TaskId = v
						);

					propStores[StorageProps.ProjectFlagNode] = CreateDelegateStore<string>(
												(i) => i.ProjectFlagNode
												, (i, v) => i.ProjectFlagNode = v
						);

					propStores[StorageProps.Completion] = CreateDelegateStore<double>(
						(i) => i.Completion
						, (i, v) => i.Completion = v
						);

					propStores[StorageProps.UnitPercentComplete] = CreateDelegateStore<double>(
												(i) => i.UnitPercentComplete
												, (i, v) => i.UnitPercentComplete = v
						);

					propStores[StorageProps.PhysicalPercentComplete] = CreateDelegateStore<double>(
												(i) => i.PhysicalPercentComplete
												, (i, v) => i.PhysicalPercentComplete = v
						);

					propStores[StorageProps.SchedulePercentComplete] = CreateDelegateStore<double>(
												(i) => i.SchedulePercentComplete
												, (i, v) => i.SchedulePercentComplete = v
						);

					propStores[StorageProps.PrimaryResourceName] = CreateDelegateStore<string>(
												(i) => i.PrimaryResourceName
												, (i, v) => i.PrimaryResourceName = v
						);

					// PredecessorList and SuccessorList, like PredecessorTaskIdList, are plain
					// strings with their own ids; they sit beside the Predecessors and Successors
					// collection entries, and no store here links the two forms.
					propStores[StorageProps.PredecessorList] = CreateDelegateStore<string>(
												(i) => i.PredecessorList
												, (i, v) => i.PredecessorList = v
												);

					propStores[StorageProps.SuccessorList] = CreateDelegateStore<string>(
												(i) => i.SuccessorList
												, (i, v) => i.SuccessorList = v
						);

					// Ten _CODE entries and ten _TYPE entries follow the same string pattern,
					// numbered 01 to 09 and then 010; each number appears once in each group, with
					// its _TYPE entry further below.
					propStores[StorageProps.UDF01_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF01_CODE
												, (i, v) => i.UDF01_CODE = v
						);

					propStores[StorageProps.UDF02_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF02_CODE
												, (i, v) => i.UDF02_CODE = v
						);

					propStores[StorageProps.UDF03_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF03_CODE
												, (i, v) => i.UDF03_CODE = v
						);

					propStores[StorageProps.UDF04_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF04_CODE
												, (i, v) => i.UDF04_CODE = v
						);

					propStores[StorageProps.UDF05_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF05_CODE
												, (i, v) => i.UDF05_CODE = v
						);

					propStores[StorageProps.UDF06_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF06_CODE
												, (i, v) => i.UDF06_CODE = v
						);

					propStores[StorageProps.UDF07_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF07_CODE
												, (i, v) => i.UDF07_CODE = v
						);

					propStores[StorageProps.UDF08_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF08_CODE
												, (i, v) => i.UDF08_CODE = v
						);

					propStores[StorageProps.UDF09_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF09_CODE
												, (i, v) => i.UDF09_CODE = v
						);

					propStores[StorageProps.UDF010_CODE] = CreateDelegateStore<string>(
												(i) => i.UDF010_CODE
												, (i, v) => i.UDF010_CODE = v
						);

					propStores[StorageProps.UDF01_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF01_TYPE
												, (i, v) => i.UDF01_TYPE = v
						);

					propStores[StorageProps.UDF02_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF02_TYPE
												, (i, v) => i.UDF02_TYPE = v
						);

					propStores[StorageProps.UDF03_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF03_TYPE
												, (i, v) => i.UDF03_TYPE = v
						);

					propStores[StorageProps.UDF04_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF04_TYPE
												, (i, v) => i.UDF04_TYPE = v
						);

					propStores[StorageProps.UDF05_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF05_TYPE
												, (i, v) => i.UDF05_TYPE = v
						);

					propStores[StorageProps.UDF06_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF06_TYPE
												, (i, v) => i.UDF06_TYPE = v
						);

					propStores[StorageProps.UDF07_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF07_TYPE
												, (i, v) => i.UDF07_TYPE = v
						);

					propStores[StorageProps.UDF08_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF08_TYPE
												, (i, v) => i.UDF08_TYPE = v
						);

					propStores[StorageProps.UDF09_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF09_TYPE
												, (i, v) => i.UDF09_TYPE = v
						);

					propStores[StorageProps.UDF010_TYPE] = CreateDelegateStore<string>(
												(i) => i.UDF010_TYPE
												, (i, v) => i.UDF010_TYPE = v
						);

					// ProjectFileType is the last entry added before the map is handed to
					// PropertyStorage below, so an id added after that construction in this method
					// would not be in the map when the storage is built.
					propStores[StorageProps.ProjectFileType] = CreateDelegateStore<string>(
							(i) => i.ProjectFileType
							, (i, v) => i.ProjectFileType = v
							);

					// The map and this Info instance go to the new PropertyStorage as its stores
					// and its change listener. The explicit cast compiles for any non-sealed class
					// and throws InvalidCastException at runtime if Info does not implement
					// ITypedPropertyChangeListener<ProjectTask, int>.
					_defaultStorage =
						new PropertyStorage<ProjectTask, int>(propStores
						, (ITypedPropertyChangeListener<ProjectTask, int>)this);
										
					// Task begin edit exempt props
					int[] exempts = new int[] {
						StorageProps.Duration,
						StorageProps.DurationText,
						StorageProps.Finish,
						StorageProps.FinishText,
						StorageProps.Start,
						StorageProps.StartText
					};

					// Sets true for each of the six ids in _beginEditPropExcemptions; this runs
					// after _defaultStorage is assigned, and nothing else in this method reads the
					// exemption map, so the order of these last two steps does not matter within
					// the method.
					MapsFactory.SetValues(_beginEditPropExcemptions, exempts, true);
				}
            }
        }
        #endregion // StorageProps

    }


}
