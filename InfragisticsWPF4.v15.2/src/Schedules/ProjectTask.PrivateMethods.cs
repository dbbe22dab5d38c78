/*
 * Keeps a project task's scheduled dates, summary state, permissions and internal bit flags in
 * step with its project. Property writes go through SetField or SetNotificationFlag, which wrap
 * the change in a transaction and hand it to SynchronizeTaskValues and the project's edit-time
 * recalculation, and either can veto it. Changes that can wait are marked as dirty and queued in a
 * static weak set shared by all tasks; one deferred operation later runs EvaluateDirtyProperties
 * on each queued task. A summary task's percent complete is turned into actual durations for its
 * leaf descendants by a binary search over dates. The scheduling helpers return early or defer
 * their work while the project is initializing or recalculating.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Infragistics.Collections;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
    #region ProjectTask

    /// <summary>
    /// Represents a task within a <see cref="Project"/>.
    /// </summary>
    public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
    {
        #region Private/Internal/Protected/Friend Members

        #region Member Fields

        /// <summary>
        /// Holds the get/set helpers for the task's date properties, built once for the class and
        /// shared by every task.
        /// </summary>
        private static readonly GetSetDatePropertyHelper<ProjectTask>[] _datePropertyHelpers = ProjectUtilities.CreateGetSetDatePropertyHelper<ProjectTask, ProjectTaskDateProperty>();
        /// <summary>
        /// Maps each InternalFlags value to its name, which SetNotificationFlag uses as the
        /// property name in change notifications and synchronization checks.
        /// </summary>
        private static Dictionary<ProjectTask.InternalFlags, string> _internalFlagNames = CreateInternalFlagNamesMap();

        #endregion // Member Fields

        #region Methods

        #region UpdateScheduledValues

        /// <summary>
        /// Works out ScheduledStart, ScheduledFinish and ScheduledDuration from the manual start,
        /// finish and duration values, anchored to whichever end the project schedules from. It
        /// does nothing without a project or while the project is recalculating. The dates are read
        /// and written as local values for the given time zone token.
        /// </summary>
        internal void UpdateScheduledValues(TimeZoneToken token)
        {
            var proj = this.Project;

            if (proj == null || proj.IsRecalculating)
                return;

            ProjectDuration duration;
            DateTime scheduledStart;
            DateTime scheduledFinish;

            // With no manual duration, the duration is actual plus remaining, using the remaining
            // duration's format. For example, 2 days done and 3 days left gives 5 days.
            ProjectDuration? manualDuration = this.ManualDuration.Value;
            if (manualDuration.HasValue)
            {
                duration = manualDuration.Value;
            }
            else
            {
                duration = new ProjectDuration(this.ActualDuration.Duration + this.RemainingDuration.Duration,
                    this.RemainingDuration.Format, this.IsEstimated);
            }

            ManualValueType finishType = this.ManualFinishType;
            ManualValueType startType = this.ManualStartType;
            // Where a manual type is Value, the matching local date is read with .Value, so that
            // date is expected to be set.
            DateTime? finish = this.GetLocal(ProjectTaskDateProperty.Finish, token);
            DateTime? start = this.GetLocal(ProjectTaskDateProperty.Start, token);

            // For forward scheduling, the start is chosen in this order: the manual start, then
            // the manual finish minus the duration, then the project start.
            if (proj.IsScheduledFromStart)
            {
                if (startType == ManualValueType.Value)
                    scheduledStart = start.Value;
                else if (finishType == ManualValueType.Value)
                    scheduledStart = proj.DateCalculator.Subtract(finish.Value, duration, this, true, false).Value;
                else
                    scheduledStart = proj.GetLocal(ProjectDateProperty.Start, token).Value;

                // A manual finish is kept only if it does not fall before the start, and the
                // duration is then recomputed as the span between them. For example, with a manual
                // start on Monday and a manual finish on the Friday before it, the finish is
                // replaced by start plus duration.
                if (finishType == ManualValueType.Value && finish.Value >= scheduledStart)
                {
                    scheduledFinish = finish.Value;
                    duration = proj.DateCalculator.Subtract(scheduledFinish, scheduledStart, this, true, true).Value;
                }
                else
                {
                    scheduledFinish = proj.DateCalculator.Add(scheduledStart, duration, this, true, false).Value;
                }
            }
            else
            {
                // This mirrors the forward case for backward scheduling. The finish is chosen as
                // the manual finish, then the manual start plus the duration, then the project
                // finish. A manual start is kept only if it is not after that finish.
                if (finishType == ManualValueType.Value)
                    scheduledFinish = finish.Value;
                else if (startType == ManualValueType.Value)
                    scheduledFinish = proj.DateCalculator.Add(start.Value, duration, this, true, false).Value;
                else
                    scheduledFinish = proj.GetLocal(ProjectDateProperty.Finish, token).Value;

                if (startType == ManualValueType.Value && start.Value <= scheduledFinish)
                {
                    scheduledStart = start.Value;
                    duration = proj.DateCalculator.Subtract(scheduledFinish, scheduledStart, this, true, true).Value;
                }
                else
                {
                    scheduledStart = proj.DateCalculator.Subtract(scheduledFinish, duration, this, true, false).Value;
                }
            }

            // The duration is stored before the two dates, and all three are written through the
            // internal setters with the flag set to true.
            this.SetScheduledDurationInternal(duration, true);
            this.SetLocalInternal(ProjectTaskDateProperty.ScheduledStart, token, scheduledStart, true);
            this.SetLocalInternal(ProjectTaskDateProperty.ScheduledFinish, token, scheduledFinish, true);
        }
        #endregion //UpdateScheduledValues

        #region VerifyCanDelete

        /// <summary>
        /// Checks whether the task may be deleted. It throws when the task is locked or deletion is
        /// not allowed. It returns false when a warning event declines the delete, and true
        /// otherwise.
        /// </summary>
        internal bool VerifyCanDelete()
        {
            this.VerifyCanModify();

            if (!this.AllowDeleteResolved)
                throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidOperationBasedOnTaskAndProjectPermissions", "Delete", this));

            var proj = this.Project;

            // The project root can never be deleted. A declined warning returns false quietly, and
            // any other outcome throws.
            if (this.IsProjectRoot)
            {
                if (proj != null && !proj.FireTaskWarningEvent(this, ProjectTaskWarningType.DeleteRootTask))
                    return false;

                throw new ProjectInvalidOperationException(Project.GetString("LE_CannotDeleteProjectSummaryTask"));
            }

            // Deleting a summary task raises a warning first, and the caller gets false if the
            // warning declines it.
            if (this.IsSummary && proj != null && !proj.FireTaskWarningEvent(this, ProjectTaskWarningType.DeleteSummaryTask))
                return false;

            return true;
        }
        #endregion //VerifyCanDelete

        #region VerifyCanModify

        /// <summary>
        /// Acts as the guard at the start of SetField, SetNotificationFlag and VerifyCanDelete, so
        /// a locked task rejects every change that goes through them.
        /// </summary>
        internal void VerifyCanModify()
        {
            if (this.IsLocked)
                throw new InvalidOperationException(Project.GetString("LE_CannotModifyLockedTask"));
        }
        #endregion //VerifyCanModify

        #region VerifySummary

        /// <summary>
        /// Recomputes IsSummary and, when it flips, brings dependent values in line. A task counts
        /// as a summary when it has at least one child or is the project root.
        /// </summary>
        internal void VerifySummary()
        {
            bool wasSummary = this.IsSummary;
            this.IsSummary = (_tasks != null && _tasks.Count > 0) || this.IsProjectRoot;

            var proj = this.Project;

            if (wasSummary != this.IsSummary && proj != null)
            {
                if (this.IsSummary)
                {
                    // When a task becomes a summary, its constraint type is reset to the project
                    // default unless it is StartNoEarlierThan or FinishNoLaterThan.
                    switch (this.ConstraintType)
                    {
                        case ProjectTaskConstraintType.StartNoEarlierThan:
                        case ProjectTaskConstraintType.FinishNoLaterThan:
                            break;
                        default:
                            this.ConstraintType = proj.DefaultTaskConstraintType;
                            break;
                    }
                }
                else if (!this.IsManual)
                {
                    // When an auto-scheduled task stops being a summary, its manual duration is
                    // reset to the project's default duration in the task's current format and
                    // estimate state.
                    this.ManualDuration = (ManualProjectDuration)proj.CreateDefaultDuration(this.DurationFormat, this.IsEstimated);
                }
            }
        }
        #endregion //VerifySummary

        #region WalkUpAncestorChain

        /// <summary>
        /// Calls the callback for each ancestor, from the parent upward, and stops before the
        /// project root. The task itself and the root are never passed. A top-level task produces
        /// no calls.
        /// </summary>
        internal void WalkUpAncestorChain(Action<ProjectTask> ancestorCallback)
        {
            for (ProjectTask ancestor = this.Parent; ancestor != null && !ancestor.IsProjectRoot; ancestor = ancestor.Parent)
            {
                ancestorCallback(ancestor);
            }
        }
        #endregion //WalkUpAncestorChain

        #region AddDirtyPropFlags

        /// <summary>
        /// Marks property groups as needing deferred evaluation and queues the task when it newly
        /// has work. It does nothing if every given flag is already dirty.
        /// </summary>
        private void AddDirtyPropFlags(ProjectTask.PendingChangeFlags flags)
        {
            if ((flags & _dirtyProperties) != flags)
            {
                // A request is made only on the change from no dirty flags to some, and only
                // outside EvaluateDirtyProperties. Flags added during evaluation are picked up by
                // the re-request at the end of that method.
                bool requestProcessing = _dirtyProperties == 0
                    && GetFlag(InternalFlags.ProcessingDirtyProps) == false;

                _dirtyProperties |= flags;

                if (requestProcessing)
                    RequestDelayedVerification(this);
            }
        }
        #endregion //AddDirtyPropFlags       
    
        #region IsManualTextAllowed

        /// <summary>
        /// Decides whether a manual text value may be edited for the given property, delegating to
        /// ProjectUtilities outside data initialization.
        /// </summary>
        private bool IsManualTextAllowed(ProjectTaskProperty property)
        {
            // While we are initializing data then editing is always allowed.
            //
            if (this.IsInitializingData)
                return true;

            return ProjectUtilities.IsEditingAllowed(this, property);
        }

        #endregion //IsManualTextAllowed

        #region CreateDateHelper

        /// <summary>
        /// Builds a getter/setter pair for one of seven calculated or tracking date properties. Any
        /// other date property gets null.
        /// </summary>
        private static GetSetDatePropertyHelper<ProjectTask> CreateDateHelper(ProjectTaskDateProperty property)
        {
            switch (property)
            {
                case ProjectTaskDateProperty.CalculatedStart:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.CalculatedStart, (t, d) => t.CalculatedStart = d, true);
                case ProjectTaskDateProperty.CalculatedFinish:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.CalculatedFinish, (t, d) => t.CalculatedFinish = d, true);
                case ProjectTaskDateProperty.CompleteThrough:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.CompleteThrough, (t, d) => t.CompleteThrough = d, true);
                case ProjectTaskDateProperty.EarlyStart:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.EarlyStart, (t, d) => t.EarlyStart = d, true);
                case ProjectTaskDateProperty.EarlyFinish:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.EarlyFinish, (t, d) => t.EarlyFinish = d, true);
                case ProjectTaskDateProperty.LateStart:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.LateStart, (t, d) => t.LateStart = d, true);
                case ProjectTaskDateProperty.LateFinish:
                    return new GetSetDatePropertyHelper<ProjectTask>(t => t.LateFinish, (t, d) => t.LateFinish = d, true);
                default:
                    return null;
            }
        }
        #endregion //CreateDateHelper

        #region CreateInternalFlagNamesMap

        /// <summary>
        /// Fills the flag-name map with one entry for each value returned by
        /// ScheduleUtilities.GetEnumValues. Only those values can be looked up later, so combined
        /// flags have no entry.
        /// </summary>
        private static Dictionary<ProjectTask.InternalFlags, string> CreateInternalFlagNamesMap()
        {
            var map = new Dictionary<ProjectTask.InternalFlags, string>();

            foreach (ProjectTask.InternalFlags flag in ScheduleUtilities.GetEnumValues<ProjectTask.InternalFlags>())
                map[flag] = flag.ToString();

            return map;
        }
        #endregion //CreateInternalFlagNamesMap

        #region EndEditHelper

        /// <summary>
        /// Ends an edit session started with BeginEditData. It returns false when no session is
        /// active. On cancel, CopyValuesHelper runs with the saved data before the storage captured
        /// at begin-edit is swapped back in. On commit, CopyValuesHelper runs between the default
        /// storage and the restored storage after the swap. The session data is cleared in both
        /// cases.
        /// </summary>
        private bool EndEditHelper(bool cancelEdit)
        {
            var saved = BeginEditData;
            if (saved != null)
            {
                if (cancelEdit)
                    ProjectTask.StorageProps.Info.Instance.CopyValuesHelper(this, saved, ProjectTask.StorageProps.Info.Instance._defaultStorage, true, null);

                var savedStorage = saved.GetValue<IPropertyStorage<ProjectTask, int>>(this, StorageProps.BeginEditData_OrigStorage);
                if (savedStorage != null)
                    _storage = savedStorage;

                if (!cancelEdit)
                {
                    ProjectTask.StorageProps.Info.Instance.CopyValuesHelper(this, ProjectTask.StorageProps.Info.Instance._defaultStorage, _storage, false, null);
                }

                BeginEditData = null;
                return true;
            }

            return false;
        }
        #endregion //EndEditHelper

        #region EvaluateDirtyProperties

        /// <summary>
        /// Processes the queued dirty flags for this task. At present only the Id flag is handled,
        /// by telling the predecessor and successor collections that the id changed.
        /// </summary>
        private void EvaluateDirtyProperties()
        {
            // The processing flag is saved and restored rather than just cleared, so a nested call
            // does not clear it while an outer call is still running.
            bool wasProcessing = this.GetFlag(InternalFlags.ProcessingDirtyProps);
            this.SetFlag(InternalFlags.ProcessingDirtyProps, true);
            try
            {
                if ((_dirtyProperties & ProjectTask.PendingChangeFlags.Id) != 0)
                {
                    // The Id bit is cleared before the dependency collections are notified, so a
                    // notification that marks Id dirty again is kept for the next pass.
                    _dirtyProperties &= ~ProjectTask.PendingChangeFlags.Id;

                    if (_predecessors != null)
                        _predecessors.OnIdChanged();

                    if (_successors != null)
                        _successors.OnIdChanged();
                }

            }
            finally
            {
                this.SetFlag(InternalFlags.ProcessingDirtyProps, wasProcessing);
            }

            // Any dirty bits still set, whether unhandled or added during processing, put the task
            // back on the queue.
            if (_dirtyProperties != 0)
                RequestDelayedVerification(this);

        }
        #endregion //EvaluateDirtyProperties

        #region GetActualDurationsAtDateRecursive

        /// <summary>
        /// For each leaf task below the given task, records how much of its scheduled duration
        /// would be complete at testDate. Summary children are walked recursively and are not
        /// recorded themselves.
        /// </summary>
        private void GetActualDurationsAtDateRecursive(ProjectTask task, DateTime testDate, Dictionary<ProjectTask, TimeSpan> actualDurations)
        {
            foreach (var childTask in task.Tasks)
            {
                if (childTask.IsSummary)
                {
                    this.GetActualDurationsAtDateRecursive(childTask, testDate, actualDurations);
                    continue;
                }

                TimeZoneToken calcToken = _project.CalculationTimeZoneToken;
                DateTime resolvedStart = childTask.GetResolvedStart(calcToken);

                // The finish is recomputed as resolved start plus scheduled duration through the
                // date calculator, rather than read from a stored finish.
                DateTime resolvedFinish = (DateTime)_project.DateCalculator.Add(resolvedStart,
                    childTask.ScheduledDuration, childTask, true, false).Value;

                TimeSpan actualDuration;
                // A test date at or before the start counts as no work. A test date at or after
                // the finish counts as the whole scheduled duration. A date in between counts as
                // the calendar span from the start to that date.
                if (testDate <= resolvedStart)
                {
                    actualDuration = TimeSpan.Zero;
                }
                else if (resolvedFinish <= testDate)
                {
                    actualDuration = childTask.ScheduledDuration.Duration;
                }
                else
                {
                    actualDuration = _project.DateCalculator.Subtract(testDate,
                        resolvedStart, childTask, true, false).Value.Duration;
                }

                actualDurations[childTask] = actualDuration;
            }
        } 
        #endregion //GetActualDurationsAtDateRecursive

        #region GetFlag

        /// <summary>
        /// Returns true if any bit of the given flag is set, so a combined value is true when at
        /// least one of its bits is present.
        /// </summary>
        private bool GetFlag(InternalFlags flag)
        {
            return (_flags & flag) != 0;
        }
        #endregion //GetFlag

        #region InitializeTask

        /// <summary>
        /// Finishes setting up a task once its project and root task exist. It assigns a constraint
        /// type if none was set, synchronizes all values, and refreshes the placeholder flag.
        /// </summary>
        private void InitializeTask()
        {
            var proj = this.Project;

            if (proj == null || proj.RootTask == null)
            {
                Debug.Assert(proj != null || this.IsProjectRoot, "Standalone tasks should all be loaded with a project at this point.");
                return;
            }

            // While the project is still initializing, defer the initialization of
            // this task until the project has finished initializing.
            if (proj.IsInitializingData)
            {
                // The deferral is recorded both on the project and on the task, so the project
                // knows it must come back and which tasks need it.
                proj.InitializeTasksAfterProjectInitialization = true;
                this.SetFlag(
                    InternalFlags.InitializeTaskAfterProjectInitialization, true);
                return;
            }

            bool oldInit = this.PreventValueSynchronization;

            try
            {
                this.PreventValueSynchronization = true;

                // A task without an explicit constraint type gets the project default when it has
                // no constraint date. With a constraint date, it gets the type that suits the
                // scheduling direction: StartNoEarlierThan when scheduling from start,
                // FinishNoLaterThan otherwise.
                if (false == this.GetFlag(InternalFlags.ConstraintTypeHasBeenSet))
                {
                    if (null == this.ConstraintDate)
                    {
                        this.SetConstraintTypeInternal(proj.DefaultTaskConstraintType, true);
                    }
                    else
                    {
                        this.SetConstraintTypeInternal(proj.IsScheduledFromStart ? ProjectTaskConstraintType.StartNoEarlierThan : ProjectTaskConstraintType.FinishNoLaterThan, true);
                    }
                }

                // While this synchronizer is set, SynchronizeTaskValues returns immediately, so
                // writes made during SynchronizeAllValues do not start nested synchronization. It
                // is cleared afterwards.
                this._valueSynchronizer = new TaskValueSynchronizer(this, proj, null, true);

                this._valueSynchronizer.SynchronizeAllValues();
                this._valueSynchronizer = null;
            }
            finally
            {
                this.PreventValueSynchronization = oldInit;
            }

            // The placeholder check runs after the previous PreventValueSynchronization setting is
            // restored.
            this.VerifyPlaceholder();
        }

        #endregion // InitializeTask

        #region LogInvalidManualText
        /// <summary>
        /// Writes a diagnostic message about a manual text value that has no mapped value. It
        /// writes only when a debugger is attached and logging, at level 20 under the "Global"
        /// category.
        /// </summary>
        private void LogInvalidManualText(string manualProperty, ProjectTaskProperty mappedProperty, string manualValue)
        {
            if (Debugger.IsAttached && Debugger.IsLogging())
            {
                Debugger.Log(
                    20,
                    "Global",
                    Project.GetString("LE_Diagnostics_ManualTextWithoutMapping",
                    manualProperty,
                    manualValue,
                    mappedProperty));
            }
        }
        #endregion //LogInvalidManualText
        
        #region OnBeforeSynchronizeTaskValues
        /// <summary>
        /// Runs before the synchronizer processes a change. For PercentComplete on a summary task
        /// outside a recalculation, it pushes the new percentage down to descendants. Recalculation
        /// is deferred for the whole operation and then requested once.
        /// </summary>
        private void OnBeforeSynchronizeTaskValues(string changedPropertyName, object oldValue)
        {
            switch (changedPropertyName)
            {
                case "PercentComplete":
                    {
                        // If we are running through rescheduling logic, don't perform percent complete calculation.
                        //
                        if (_project != null && false == _project.IsRecalculating && IsSummary)
                        {
                            using (_project.DeferRecalculate())
                            {
                                decimal percentComplete = PercentComplete;

                                // If we have no scheduled duration, nothing to calculate, just propagate value down.
                                //
                                if (this.ScheduledDuration.Duration == TimeSpan.Zero)
                                {
                                    // A summary with zero scheduled duration propagates only when
                                    // moving off 100%. For example, going from 100 to 40 pushes 40
                                    // to every descendant, while going from 20 to 40 changes
                                    // nothing below. oldValue must be a boxed decimal for the cast
                                    // to succeed.
                                    if (percentComplete != 100m && (decimal)oldValue == 100m)
                                        SetPercentCompleteRecursive(this, percentComplete);
                                }
                                // If the parent is set to 0 or 100, just propagate that recursively.
                                //
                                else if (percentComplete == 0m || percentComplete == 100m)
                                {
                                    // At exactly 0% or 100%, every descendant gets the same value
                                    // and no date search is needed.
                                    SetPercentCompleteRecursive(this, percentComplete);
                                }
                                else
                                {
                                    // Otherwise, we need to determine exactly when to set the task to the new
                                    // percent completed value, taking into account only the work that is completed
                                    // on this date and no work on any subsequent dates.
                                    //

                                    DateTime startDate = ScheduledStart;
                                    DateTime endDate = ScheduledFinish;

                                    // We will use a binary search algorithm to find test dates to find the exact
                                    // date that results with our percentage complete value.
                                    //
                                    var offsetRatio = ProjectUtilities.GetPercentageOfTime(ScheduledDuration.Duration, percentComplete);
                                    // The first test date is ScheduledStart plus a day-format
                                    // offset derived from the scheduled duration and the target
                                    // percentage, taken through the date calculator.
                                    var offset = new ProjectDuration(offsetRatio, ProjectDurationFormat.Days, false);
                                    var testDate = (DateTime)_project.DateCalculator.Add(startDate,
                                        offset, this, true, false).Value;
                                    Dictionary<ProjectTask, TimeSpan> actualDurations = null;

                                    decimal calculatedPercent;

                                    do
                                    {
                                        // Each pass uses a new dictionary, so after the loop it
                                        // holds the leaf durations from the last date tested.
                                        actualDurations = new Dictionary<ProjectTask, TimeSpan>();

                                        // Gather the sum of the actual duration spans from all tasks at testDate.
                                        // Also, during this pass of the tree, store off the amount of work we will
                                        // assign to each task after our binary search for the exact date is complete.
                                        //
                                        this.GetActualDurationsAtDateRecursive(this, testDate, actualDurations);

                                        // Calculate the percentage complete from this test date.
                                        //
                                        calculatedPercent = this.CalculatePercentComplete(actualDurations);

                                        // If we hit it exactly, exit and synchronize our tasks.
                                        //
                                        if (calculatedPercent == percentComplete)
                                            break;

                                        // If we tested eigher endpoint already, then exit here. Calculated percentage
                                        // probably not exactly what the user was looking for.
                                        //
                                        if ((endDate - startDate).Ticks <= 1)
                                            break;

                                        // Otherwise, choose a new testDate based on a binary search.
                                        //
                                        if (calculatedPercent < percentComplete)
                                            startDate = testDate;
                                        else
                                            endDate = testDate;

                                        // The search halves the window between startDate and
                                        // endDate. A result that is too low moves the lower bound
                                        // up, and one that is too high moves the upper bound down.
                                        // For example, a window of 1000 ticks with the result too
                                        // low makes the next test date land 500 ticks past the old
                                        // test date. The loop stops on an exact match or when the
                                        // window is one tick wide or less.
                                        testDate = startDate + new TimeSpan((endDate - startDate).Ticks / 2);
                                    }
                                    while (true);

                                    // Success; we have our new actual durations recorded for our target completed values.
                                    // Assign actual duration and completeThrough values to all descendants.
                                    //
                                    TimeZoneToken calcToken = _project.CalculationTimeZoneToken;
                                    foreach (var tuple in actualDurations)
                                    {
                                        var task = tuple.Key;
                                        // Each leaf's actual duration is replaced with the value
                                        // found by the search, keeping its other duration
                                        // settings. The complete-through date is then updated in
                                        // the calculation time zone.
                                        task.ActualDuration = task.ActualDuration.UpdateDuration(tuple.Value);

                                        task.UpdateCompleteThrough(calcToken);
                                    }
                                }

                                _project.Recalculate();
                            }
                        }    
                    }
                    break;
            }
        }
        #endregion // OnBeforeSynchronizeTaskValues
        
        #region OnPropertyChanged
        /// <summary>
        /// Lets internal callers raise the protected OnPropertyChanged notification.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }
        #endregion OnPropertyChanged
        
        #region GetPropertyDisplayName

        /// <summary>
        /// Looks up a localized display name under "TaskColumnDisplayName_" plus the property name,
        /// falling back to the raw property name when the lookup is null or empty.
        /// </summary>
        private string GetPropertyDisplayName(string propertyName)
        {
            string columnName = Project.GetString("TaskColumnDisplayName_" + propertyName);
            if (string.IsNullOrEmpty(columnName))
            {
                columnName = propertyName;
            }

            return columnName;
        } 

        #endregion GetPropertyDisplayName
        
        #region Reposition

        /// <summary>
        /// Moves the task to the end of the new parent's children. The count is read before the
        /// removal, so for the same parent that index is one past the last slot after the removal.
        /// </summary>
        private void Reposition(ProjectTask newParent)
        {
            this.Reposition(newParent, newParent.Tasks.Count, true);
        }

        /// <summary>
        /// Moves the task under a new parent at the given index, then re-checks dependency
        /// circularities and outline level. A task without a parent, such as the root or a detached
        /// task, is left alone.
        /// </summary>
        private void Reposition(ProjectTask newParent, int index, bool verifyOutlineLevel = true)
        {
            ProjectTask oldParent = this.Parent;

            if (oldParent == null)
                return;

            // Prevent wasteful outline level verification for the hierarchy while it is being moved.
            bool wasRepositioning = this.GetFlag(InternalFlags.RepositioningTask);
            // While this flag is set, VerifyOutlineLevel skips its work. The previous value is
            // restored so nested moves do not clear it early.
            this.SetFlag(InternalFlags.RepositioningTask, true);
            try
            {
                // Collection view refreshes are deferred across the remove and insert so views are
                // not reset twice.
                using (this.SuspendCollectionViewReset())
                {
                    oldParent.Tasks.Remove(this);
                    newParent.Tasks.Insert(index, this);

                    // Only dependency collections that already exist are checked, both
                    // predecessors and successors, since the move can change which links are
                    // circular.
                    var predecessors = this.GetDependenciesIfAllocated(true);
                    if (predecessors != null)
                        predecessors.CheckForCircularities(predecessors, true);

                    var successors = this.GetDependenciesIfAllocated(false);
                    if (successors != null)
                        successors.CheckForCircularities(successors, true);
                }
            }
            finally
            {
                this.SetFlag(InternalFlags.RepositioningTask, wasRepositioning);
            }

            // The outline level is checked after the flag is restored, so it runs here unless an
            // outer reposition is still in progress.
            if (verifyOutlineLevel)
                this.VerifyOutlineLevel();
        }
        #endregion // Reposition

        #region RequestDelayedVerification

        /// <summary>
        /// Queues the task in a static weak set shared by all tasks and starts the shared deferred
        /// operation only when the task was not already queued. Both the set and the operation are
        /// created on first use.
        /// </summary>
        private static void RequestDelayedVerification(ProjectTask task)
        {
            if (_sharedDeferredOperation == null)
                _sharedDeferredOperation = new DeferredOperation(VerifyPendingTasks);

            if (_pendingTasks == null)
                _pendingTasks = new WeakSet<ProjectTask>();

            if (_pendingTasks.Add(task))
                _sharedDeferredOperation.StartAsyncOperation();
        }
       #endregion RequestDelayedVerification
        
        #region ResolveTaskSetting

        /// <summary>
        /// Resolves a boolean task setting, with a default of true and false for a read-only
        /// project.
        /// </summary>
        private bool ResolveTaskSetting(Func<ProjectTaskSettings, bool?> settingGetter)
        {
            return ResolveTaskSetting<bool>(settingGetter, true, false);
        }

        /// <summary>
        /// Resolves the summary-drag setting, with a default of ManualOnly and Never for a
        /// read-only project.
        /// </summary>
        private AllowDragSummaryTask ResolveTaskSetting(Func<ProjectTaskSettings, AllowDragSummaryTask?> settingGetter)
        {
            return ResolveTaskSetting<AllowDragSummaryTask>(
                settingGetter,
                AllowDragSummaryTask.ManualOnly,
                AllowDragSummaryTask.Never);
        }

        /// <summary>
        /// Resolves a setting in this order of precedence: a read-only project forces
        /// readonlyValue, then the task's own Settings, then the project's TaskSettings, then
        /// defaultValue. A null from the getter passes control to the next source.
        /// </summary>
        private T ResolveTaskSetting<T>(Func<ProjectTaskSettings, T?> settingGetter,
            T defaultValue,
            T readonlyValue) where T : struct
        {
            var proj = this.Project;

            if (proj != null && proj.IsReadOnly)
                return readonlyValue;

            // First try our settings
            var settings = this.Settings;
            if (settings != null)
            {
                T? source = settingGetter(settings);
                if (source != null)
                    return (T)source;
            }

            // Then project's
            if (proj != null)
            {
                settings = proj.TaskSettings;
                if (settings != null)
                {
                    T? source = settingGetter(settings);
                    if (source != null)
                        return (T)source;
                }
            }

            // Finally apply the default.
            return defaultValue;
        }
        
        #endregion // ResolveTaskSetting

        #region RestoreLoadDataFlags

        /// <summary>
        /// Undoes SetLoadDataFlags by toggling back only the bits that call turned on. This
        /// restores the original state provided those bits were not changed in between.
        /// </summary>
        private void RestoreLoadDataFlags(InternalFlags origFlagsComplement)
        {
            _flags ^= origFlagsComplement;
        }
        #endregion //RestoreLoadDataFlags

        #region SetFlag

        /// <summary>
        /// Sets or clears every bit of the given flag in _flags.
        /// </summary>
        private void SetFlag(InternalFlags flag, bool set)
        {
            if (set)
                _flags |= flag;
            else
                _flags &= ~flag;
        }
        #endregion //SetFlag

        #region SetLoadDataFlags

        /// <summary>
        /// Turns on the three flags used while loading data and returns the subset that was off
        /// before. For example, if only IsLoadingData was already set, the result holds
        /// IsPropertyBeingSetInternally and PreventValueSynchronization, which RestoreLoadDataFlags
        /// later clears again.
        /// </summary>
        private ProjectTask.InternalFlags SetLoadDataFlags()
        {
            var origFlags =
                    InternalFlags.IsPropertyBeingSetInternally |
                    InternalFlags.PreventValueSynchronization |
                    InternalFlags.IsLoadingData;

            var flagsComplement = (InternalFlags)((int)origFlags & (~(int)_flags));
            _flags |= origFlags;
            return flagsComplement;
        } 
        #endregion //SetLoadDataFlags
        
        #region SetField

        /// <summary>
        /// Assigns a backing field and runs change handling. It returns false when the value is
        /// unchanged or synchronization vetoes the change, and true otherwise. A locked task throws
        /// even when the value would not change.
        /// </summary>
        private bool SetField<T>(ref T member, T newValue,
            string propertyName, bool? isSetInternally = null)
        {
            this.VerifyCanModify();

            try
            {
                var oldValue = member;
                if (EqualityComparer<T>.Default.Equals(oldValue, newValue))
                    return false;

                // When the caller does not say whether the set is internal, the
                // IsPropertyBeingSetInternally flag decides.
                if (isSetInternally == null)
                    isSetInternally = GetFlag(InternalFlags.IsPropertyBeingSetInternally);

                var p = Project;
                if (p == null && newValue != null)
                {
                    switch (propertyName)
                    {
                        case "Parent":
                            p = ((ProjectTask)(object)newValue).Project;
                            break;
                        case "Project":
                            p = (Project)(object)newValue;
                            break;
                    }
                }

                bool performSyncUpdates = this.ShouldPerformSyncUpdates(propertyName);

                // The assignment, synchronization and recalculation share one transaction, which
                // is cancelled on a veto and committed otherwise. When no synchronization is
                // needed, CreateTransaction is passed false.
                using (ITransaction transaction = CreateTransaction(performSyncUpdates))
                {
                    member = newValue;

                    if (performSyncUpdates &&
                        !this.UpdateTaskAndProject(oldValue, newValue, propertyName, isSetInternally.Value))
                    {
                        transaction.Cancel();
                        return false;
                    }

                    // Synchronization can write this field again, so the change notification is
                    // raised only if the field still holds the value that was set.
                    if (EqualityComparer<T>.Default.Equals(member, newValue))
                        this.OnPropertyChanged(propertyName);

                    transaction.Commit();
                }
                return true;
            }
            finally
            {
                // Outside any synchronizer, a set that is not internal records the property name
                // in _previouslySetValue. This happens even when the value did not change or an
                // exception occurred.
                if (isSetInternally == null)
                    isSetInternally = GetFlag(InternalFlags.IsPropertyBeingSetInternally);

                if (isSetInternally == false && _valueSynchronizer == null)
                    _previouslySetValue = propertyName;
            }
        }
        #endregion SetField
        
        #region SetNotificationFlag

        /// <summary>
        /// Works like SetField, but for a bit in _flags. The flag's name from _internalFlagNames is
        /// used as the property name for synchronization, notification and _previouslySetValue.
        /// </summary>
        private bool SetNotificationFlag(InternalFlags flag, bool newValue)
        {
            this.VerifyCanModify();

            string propertyName = _internalFlagNames[flag];

            try
            {
                bool oldValue = GetFlag(flag);

                if (oldValue == newValue)
                    return false;

                bool isSetInternally = GetFlag(InternalFlags.IsPropertyBeingSetInternally);

                bool performSyncUpdates = this.ShouldPerformSyncUpdates(propertyName);

                using (ITransaction transaction = CreateTransaction(performSyncUpdates))
                {
                    SetFlag(flag, newValue);

                    if (performSyncUpdates &&
                        !this.UpdateTaskAndProject(oldValue, newValue, propertyName, isSetInternally))
                    {
                        transaction.Cancel();
                        return false;
                    }

                    // The notification is raised only if the flag still holds the new value after
                    // synchronization.
                    if (GetFlag(flag) == newValue)
                        this.OnPropertyChanged(propertyName);

                    transaction.Commit();
                }
                return true;
            }
            finally
            {
                bool isSetInternally = GetFlag(InternalFlags.IsPropertyBeingSetInternally);

                if (!isSetInternally && _valueSynchronizer == null)
                    _previouslySetValue = propertyName;
            }
        }
        #endregion SetNotificationFlag
        
        #region SetPercentCompleteRecursive
        /// <summary>
        /// Sets PercentComplete on every descendant, going into summary children recursively. Each
        /// assignment goes through the public property setter.
        /// </summary>
        private static void SetPercentCompleteRecursive(ProjectTask task, decimal percentComplete)
        {
            foreach (var child in task.Tasks)
            {
                child.PercentComplete = percentComplete;
                
                if (child.IsSummary)
                    SetPercentCompleteRecursive(child, percentComplete);
            }
        } 
        #endregion //SetPercentCompleteRecursive

        #region ShouldPerformSyncUpdates

        /// <summary>
        /// Synchronization runs only when it is not suppressed and the rescheduler handles changes
        /// to that property name.
        /// </summary>
        private bool ShouldPerformSyncUpdates(string propertyName)
        {
            return !this.PreventValueSynchronization &&
                ProjectRescheduler.DoesHandleTaskChanges(propertyName);
        }
        #endregion //ShouldPerformSyncUpdates
        
        #region SuspendCollectionViewReset

        /// <summary>
        /// Defers the project's task collection view refresh. Without a project, it returns a
        /// disposable that does nothing so callers can always use a using block.
        /// </summary>
        private IDisposable SuspendCollectionViewReset()
        {
            if (_project != null)
                return _project.TaskCollectionViewManager.DeferRefresh();

            return ProjectUtilities.EmptyDisposable.Instance;
        }
        #endregion // SuspendCollectionViewReset

        #region SynchronizeTaskValues

        /// <summary>
        /// Hands a property change to a new TaskValueSynchronizer and returns false only when the
        /// synchronizer cancels the change. It returns true without doing anything when a
        /// synchronizer is already active, synchronization is prevented, there is no project, or
        /// the property is not handled.
        /// </summary>
        private bool SynchronizeTaskValues(object oldValue, string propertyName,
            bool isChangedInternally)
        {
            // If we are already synchronizing, return true.
            if (_valueSynchronizer != null || this.PreventValueSynchronization)
                return true;

            var p = this.Project;
            bool ret;

            if (p != null && TaskValueSynchronizer.DoesHandleChanges(propertyName))
            {
                // During project initialization, the change is not processed now. The task is
                // flagged so InitializeTask's full synchronization runs later instead.
                if (p.IsInitializingData)
                {
                    p.InitializeTasksAfterProjectInitialization = true;
                    this.SetFlag(InternalFlags.InitializeTaskAfterProjectInitialization, true);
                    return true;
                }

                // The pre-synchronization step runs before _valueSynchronizer is assigned, so
                // property writes it makes, such as setting child percentages, go through their
                // own synchronization.
                OnBeforeSynchronizeTaskValues(propertyName, oldValue);
                try
                {
                    this._valueSynchronizer = new TaskValueSynchronizer(this, p, propertyName,
                        isChangedInternally);
                    
                    this._valueSynchronizer.ProcessChangedValue(oldValue);

                    ret = !this._valueSynchronizer.IsCancelled;
                }
                finally
                {
                    // The synchronizer is always cleared, even if processing throws, so later
                    // changes are not skipped by the early return above.
                    this._valueSynchronizer = null;
                }
            }
            else
            {
                return true;
            }
            return ret;
        }
        #endregion //SynchronizeTaskValues
        
        #region ThrowIfManual

        /// <summary>
        /// Rejects edits to a field that is read-only for manually scheduled tasks, except during
        /// data initialization. The message uses the property's display name.
        /// </summary>
        private void ThrowIfManual(string propertyName)
        {
            if (this.IsManual && false == this.IsInitializingData)
                throw new ArgumentException(Project.GetString("FieldIsReadOnlyForManualTask", this.GetPropertyDisplayName(propertyName)));
        }
        #endregion //ThrowIfManual
        
        #region TryRecalculateOnEdit

        /// <summary>
        /// Asks the project to recalculate after an edit. Without a project, it does nothing.
        /// </summary>
        private void TryRecalculateOnEdit()
        {
            var p = this.Project;
            if (p != null)
                p.TryRecalculateOnEdit();
        }
        #endregion // TryRecalculateOnEdit
        
        #region UpdateDescendantOutlineLevel

        /// <summary>
        /// Gives each direct child an outline level one greater than this task's. Nothing happens
        /// when the child list was never created.
        /// </summary>
        private void UpdateDescendantOutlineLevel()
        {
            int level = this.OutlineLevel + 1;

            if (this._tasks != null)
            {
                foreach (ProjectTask child in this._tasks)
                {
                    child.InitializeOutlineLevel(level);
                }
            }
        }
        #endregion //UpdateDescendantOutlineLevel
        
        #region UpdateDescendantProject

        /// <summary>
        /// Copies this task's project to each direct child through the Project property.
        /// </summary>
        private void UpdateDescendantProject()
        {
            if (this._tasks != null)
            {
                foreach (ProjectTask child in this._tasks)
                {
                    child.Project = _project;
                }
            }
        }
        #endregion //UpdateDescendantProject
        
        #region UpdateTaskAndProject
        /// <summary>
        /// Runs value synchronization and then the edit-time recalculation. A veto from
        /// synchronization returns false and skips the recalculation.
        /// </summary>
        private bool UpdateTaskAndProject<T>(T oldValue, T newValue, 
            string propertyName, bool isChangedInternally)
        {
            if (!this.SynchronizeTaskValues(oldValue,
                propertyName, isChangedInternally))
                return false;

            this.TryRecalculateOnEdit();

            return true;
        }
        #endregion //UpdateTaskAndProject

        #region ValidateDuration

        /// <summary>
        /// Rejects a negative manual duration, or clamps it to zero during data initialization. A
        /// manual duration without a value is not checked.
        /// </summary>
        private void ValidateDuration(string propertyName, ref ManualProjectDuration duration)
        {
            if (duration.Value != null)
            {
                if (duration.Value.Value.Duration < TimeSpan.Zero)
                {
                    if (this.IsInitializingData == false)
                        throw new System.ArgumentException(Project.GetString("LE_InvalidNegativeDuration", this.GetPropertyDisplayName(propertyName)));

                    duration = duration.UpdateDuration(TimeSpan.Zero);
                }
            }                
        }

        /// <summary>
        /// Applies the same rule as the overload above to a plain duration: a negative value throws
        /// outside data initialization and is clamped to zero during it.
        /// </summary>
        private void ValidateDuration(string propertyName, ref ProjectDuration duration)
        {
            if (duration.Duration < TimeSpan.Zero)
            {
                if (this.IsInitializingData == false)
                    throw new System.ArgumentException(Project.GetString("LE_InvalidNegativeDuration", this.GetPropertyDisplayName(propertyName)));

                duration = duration.UpdateDuration(TimeSpan.Zero);
            }
        }
        #endregion //ValidateDuration
        
        #region VerifyChildIndexes

        /// <summary>
        /// Sets each child's Index to its position in the child list. This requires _tasks to
        /// exist.
        /// </summary>
        private void VerifyChildIndexes()
        {
            for (int i = this._tasks.Count - 1; i >= 0; i--)
            {
                this._tasks[i].Index = i;
            }
        }
        #endregion //VerifyChildIndexes
        
        #region VerifyOutlineLevel

        /// <summary>
        /// Resets the outline level to its parent's level plus one, or 0 with no parent. This
        /// happens only when verification is pending, no reposition is in progress, and data is not
        /// being initialized.
        /// </summary>
        private void VerifyOutlineLevel()
        {
            // Only verify if it's expected to be valid and this task hierarchy is not being repositioned.
            if (this.GetFlag(InternalFlags.OutlineLevelNeedsVerification) &&
                this.GetFlag(InternalFlags.RepositioningTask) == false &&
                !this.IsInitializingData)
            {
                int expectedLevel = this._parent == null ? 0 : this._parent.OutlineLevel + 1;
                this.InitializeOutlineLevel(expectedLevel);
            }
        } 
        #endregion // VerifyOutlineLevel

        #region VerifyPendingTasks

        /// <summary>
        /// Drains the pending set, cancels any deferred run that the first pass scheduled again,
        /// and then drains once more. Tasks re-queued during the first pass are therefore handled
        /// in this call.
        /// </summary>
        private static void VerifyPendingTasks()
        {
            VerifyPendingTasksImpl();

            if (_sharedDeferredOperation != null)
                _sharedDeferredOperation.CancelPendingOperation();

            VerifyPendingTasksImpl();
        }

        private static void VerifyPendingTasksImpl()
        {
            if (_pendingTasks == null)
                return;

            // The set is copied and cleared before evaluation, so tasks queued during evaluation
            // land in the emptied set rather than in the one being processed.
            ProjectTask[] tasks = _pendingTasks.ToArray<ProjectTask>();
            _pendingTasks.Clear();
            foreach (var task in tasks)
            {
                // task can be null if it is GCed while enumerating
                if (task != null)
                    task.EvaluateDirtyProperties();
            }
        }
        #endregion VerifyPendingTasks
        
        #region VerifyPlaceholder
        /// <summary>
        /// Flags the task as a placeholder when any of its manual duration, start or finish is not
        /// a concrete value. The check is skipped during data initialization, and InitializeTask
        /// calls it afterwards.
        /// </summary>
        private void VerifyPlaceholder()
        {
            if (this.IsInitializingData)
                return;

            bool isPlaceholder = _manualDuration.Type != ManualValueType.Value ||
                _manualStart.Type != ManualValueType.Value ||
                _manualFinish.Type != ManualValueType.Value;

            this.SetNotificationFlag(InternalFlags.IsPlaceholder, isPlaceholder);
        }
        #endregion // VerifyPlaceholder

        #endregion // Methods

        #endregion // Private/Internal/Protected/Friend Members

        #region IProjectTask Members

        int? IProjectTask.Id
        {
            get { return this.Id; }
        }

        /// <summary>
        /// This implementation always reports itself as not read-only.
        /// </summary>
        bool IProjectTask.IsReadOnly
        {
            get { return false; }
        }

        IEnumerable<IProjectTask> IProjectTask.Tasks
        {
            get { return this.Tasks; }
        }

        #endregion // IProjectTask Members
    }
    #endregion // ProjectTask
}
