/*
 * Holds ProjectTask's nested helpers: storage-property info, a task-tree initialization helper, a
 * single-task transaction and two bit-flag enums. The storage info copies property values between
 * two storages while load-data flags are set, and it converts between text and ProjectDuration.
 * The initialization helper walks the task tree recursively once or twice. The first walk applies
 * resource removals and renames, removes invalid links, initializes tasks and verifies outline
 * levels. The second walk records link errors. The transaction begins an edit on the first task
 * that changes and then ends or cancels that edit when it is disposed.
 */
using Infragistics;
using Infragistics.Collections;
using Infragistics.Controls.Primitives;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
namespace Infragistics.Controls.Schedules
{
	#region ProjectTask class
	/// <summary>
	/// Represents an object in the <see cref="XamGantt"/> hierarchy of tasks.
	/// </summary>
	/// <remarks>
	/// <p class="body">You don't create an instance of this class directly since it would not have a valid scheduling relationship with other tasks. Instead, use the factory methods such
	/// as <see cref="AddNewTask()"/> and <see cref="AddNewSummaryTask(IEnumerable{ProjectTask})"/>.</p>
	/// </remarks>
	/// <seealso cref="XamGantt.Project"/>
	/// <seealso cref="IProjectTask"/>
	public partial class ProjectTask : Infragistics.PropertyChangeNotifierExtended, IProjectTask
	{
		#region Inner Classes/Enums

		/// <summary>
		/// Storage property info class for the <see cref="ProjectTask"/> class.
		/// </summary>
		internal static partial class StorageProps
		{
			#region Info

			internal partial class Info : GanttStoragePropsInfo<ProjectTask>
			{
				#region Member Variables

				/// <summary>
				/// Property ids left out of a copy; CopyValuesHelper passes this map to CopyValues
				/// only when forBeginEditData is true.
				/// </summary>
				internal readonly Infragistics.IMap<int, bool> _beginEditPropExcemptions = MapsFactory.CreateMapHelper<int, bool>();

				/// <summary>
				/// The convert direction parses the value's string form with 480 minutes per day,
				/// 2400 per week and 20 days per month, and reads bare numbers as days; it returns
				/// null for any target type other than ProjectDuration or object.
				/// </summary>
				internal DelegateValueConverter _projectDurationValueConverter = new DelegateValueConverter(
					(value, type, parameter, culture) =>
					{
						if (typeof(ProjectDuration) == type || typeof(object) == type)
						{
							ProjectDuration duration;
							ProjectDurationConverter.TryParse(value != null ? value.ToString() : null, culture, out duration, 480, 2400, 20, ProjectDurationFormat.Days, false);
							return duration;
						}

						return null;
					},
					(value, type, parameter, culture) =>
					{
						// The convert-back direction reads the static type converter when it is
						// called, so its later place among the fields does not matter.
						return _projectDurationTypeConverter.ConvertTo(null, culture, value, type);
					});

				internal static ProjectDurationConverter _projectDurationTypeConverter = new ProjectDurationConverter();

				private static ProjectTask.StorageProps.Info g_instance = new ProjectTask.StorageProps.Info();

				#endregion // Member Variables

				#region Overrides

				#region DataItemIdPropName

				internal override string DataItemIdPropName
				{
					get { return "DataItemId"; }
				}

				#endregion // DataItemIdPropName

				#endregion // Overrides

				#region Methods

				#region CopyValuesHelper

				internal void CopyValuesHelper(ProjectTask task, Infragistics.IPropertyStorage<ProjectTask, int> source, Infragistics.IPropertyStorage<ProjectTask, int> dest,
					bool forBeginEditData = false, int[] propsToCopy = null)
				{
					// SetLoadDataFlags returns the previous flags; the finally block restores them
					// even if CopyValues throws.
					InternalFlags oldFlags = task.SetLoadDataFlags();
					try
					{
						// The same task owns both the source and the destination storage, so the
						// copy moves values between two storages of one task.
						this.CopyValues(task, source, task, dest, propsToCopy, forBeginEditData ? this._beginEditPropExcemptions : null);
					}
					finally
					{
						task.RestoreLoadDataFlags(oldFlags);
					}
				}

				#endregion // CopyValuesHelper

				#region Storage and list factories

				private static Infragistics.IPropertyStorage<ProjectTask, int> GetStorage(ProjectTask task)
				{
					return task._storage;
				}

				/// <summary>
				/// Each call returns a new empty list, so no two tasks share a list instance.
				/// </summary>
				private static IList<ProjectTask> CreateTaskList(ProjectTask task)
				{
					return new List<ProjectTask>();
				}

				private static IList<ProjectTaskDependency> CreatePredecessorList(ProjectTask task)
				{
					return new List<ProjectTaskDependency>();
				}

				private static IList<ProjectTaskResource> CreateResourceList(ProjectTask task)
				{
					return new List<ProjectTaskResource>();
				}

				private static IList<ProjectTaskDependency> CreateSuccessorList(ProjectTask task)
				{
					return new List<ProjectTaskDependency>();
				}

				#endregion // Storage and list factories

				#endregion // Methods
			}

			#endregion // Info
		}

		#endregion // Inner Classes/Enums
	}

	#region Implementation

	public partial class ProjectTask
	{
		#region Nested Types

		#region TaskInitializationHelper

		/// <summary>
		/// Collects DataErrorInfo entries while it walks every task under the root; the flags given
		/// to the constructor pick which steps run.
		/// </summary>
		internal class TaskInitializationHelper
		{
			#region Member Variables

			private ProjectTask _rootTask;

			private bool _hasRemovedResources;
			private bool _hasRenamedResources;
			private bool _removeInvalidLinks;
			private bool _initializeTasks;
			private bool _verifyInvalidLinks;

			private ICollection<string> _currentResources;
			private List<DataErrorInfo> _errors;
			private ReadOnlyCollection<DataErrorInfo> _readOnlyErrors;

			#endregion // Member Variables

			#region Constructor

			/// <summary>
			/// rootTask must not be null; currentResources is read only when hasRemovedResources is
			/// true.
			/// </summary>
			internal TaskInitializationHelper(ProjectTask rootTask, bool hasRemovedResources, bool hasRenamedResources,
				ICollection<string> currentResources, bool removeInvalidLinks, bool verifyInvalidLinks, bool initializeTasks)
			{
				CoreUtilities.ValidateNotNull(rootTask);

				_errors = new List<DataErrorInfo>();
				// The read-only wrapper sits over the same list, so Errors shows errors added
				// after construction without copying them.
				_readOnlyErrors = new ReadOnlyCollection<DataErrorInfo>(_errors);

				_rootTask = rootTask;
				_hasRemovedResources = hasRemovedResources;
				_hasRenamedResources = hasRenamedResources;
				_removeInvalidLinks = removeInvalidLinks;
				_currentResources = currentResources;
				_verifyInvalidLinks = verifyInvalidLinks;
				_initializeTasks = initializeTasks;
			}

			#endregion // Constructor

			#region Methods

			#region Internal

			internal ReadOnlyCollection<DataErrorInfo> Errors { get { return _readOnlyErrors; } }

			internal void Invoke()
			{
				// Clearing first means each Invoke reports only its own run.
				_errors.Clear();

				if (_hasRemovedResources ||
					_hasRenamedResources ||
					_initializeTasks ||
					_verifyInvalidLinks || _removeInvalidLinks)
					this.PerformInitialPass(_rootTask);

				// The link check runs after the whole first pass has finished, so every outline
				// level it compares has already been verified.
				if (_verifyInvalidLinks)
					this.PerformSecondPass(_rootTask);
			}

			#endregion // Internal

			#region Private

			private void AddError(string errorMessage, object context, ErrorSeverity severity = ErrorSeverity.Low)
			{
				DataErrorInfo newError = new DataErrorInfo(errorMessage);
				newError.Context = context;
				newError.Severity = severity;

				_errors.Add(newError);
			}

			private void PerformInitialPass(ProjectTask task)
			{
				if (_hasRemovedResources)
					task.OnProjectResourcesRemoved(_currentResources);

				if (_hasRenamedResources)
					task.OnResourceNameChanged();

				if (_removeInvalidLinks)
					task.RemoveInvalidLinks();

				// Only tasks flagged for initialization after project initialization are
				// initialized here.
				if (_initializeTasks && task.GetFlag(InternalFlags.InitializeTaskAfterProjectInitialization))
					task.InitializeTask();

				if (_verifyInvalidLinks || task.GetFlag(InternalFlags.OutlineLevelNeedsVerification))
					task.VerifyOutlineLevel();

				// Pre-order recursion: a parent is processed before its subtasks.
				if (task.HasTasks)
					foreach (ProjectTask subTask in task.Tasks)
						this.PerformInitialPass(subTask);
			}

			private void PerformSecondPass(ProjectTask task)
			{
				ProjectTaskDependencyCollection dependencies = task.GetDependenciesIfAllocated(true);
				if (dependencies != null && dependencies.Count > 0)
				{
					// The task is the To end of each dependency here, so every From is one of its
					// predecessors.
					bool isSummary = task.IsSummary;
					int taskOutlineLevel = task.OutlineLevel;

					ProjectTask other;
					ProjectTask current;
					// Now make sure there's no link from the parent
					foreach (ProjectTaskDependency dependency in dependencies)
					{
						other = dependency.From;
						current = task; // task belongs to 'to' part of the dependency

						// A summary task's links are checked by IsValidSummaryPredecessorLink, and
						// a failing link is recorded and skipped. For a non-summary task, only
						// links from a summary predecessor go on to the ancestry check.
						if (isSummary)
						{
							// could be ok link so check using that
							if (!ProjectTaskDependencyCollection.IsValidSummaryPredecessorLink(dependency))
							{
								this.AddError(Project.GetString("IsValidSummaryPredecessorLink"), dependency, ErrorSeverity.Low);
								continue;
							}
						}
						else if (!other.IsSummary)
							continue;

						// Links between tasks on the same outline level are not checked for
						// ancestry.
						if (other.OutlineLevel != taskOutlineLevel)
						{
							// After the swap, current is the deeper task, so the loop's step count
							// stays positive.
							if (taskOutlineLevel < other.OutlineLevel)
								CoreUtilities.Swap<ProjectTask>(ref other, ref current);

							// then continue parenting up until we reach the same level
							for (int i = current.OutlineLevel - other.OutlineLevel; i > 0; i--)
							{
								current = current.Parent;
								if (current == other)
								{
									this.AddError(Project.GetString("LE_InvalidLinkToDescendantTask"), 
										dependency, ErrorSeverity.Low);
								}
							}
						}
					}
				}

				if (task.HasTasks)
					foreach (ProjectTask subTask in task.Tasks)
						this.PerformSecondPass(subTask);
			}

			#endregion // Private

			#endregion // Methods
		}

		#endregion // TaskInitializationHelper 

		#region Transaction

		/// <summary>
		/// Tracks at most one task. The first successful OnTaskChanging starts the edit, and
		/// Dispose ends or cancels it.
		/// </summary>
		private class Transaction : ITransaction, IDisposable
		{
			#region Member Variables

			private ProjectTask _task;
			private bool _isCancelled;
			private bool _isCommitted;
			private bool _isFinalizingTasks;

			#endregion // Member Variables

			#region Constructor
			public Transaction()
			{
			}
			#endregion // Constructor

			#region Methods

			public void Dispose()
			{
				// A transaction that never took a task has nothing to finalize.
				if (null == _task)
					return;

				using (_task.SuspendCollectionViewReset())
				{
					// While this flag is set, OnTaskChanging refuses new tasks, and IsCancelling
					// can be true only during this window.
					_isFinalizingTasks = true;

					if (this.IsCancelledResolved)
						_task.CancelEdit();
					else
						_task.EndEdit();

					_task.OnTransactionClosed();

					// Clearing the task lets the transaction take another task after it is
					// disposed.
					_task = null;
					_isFinalizingTasks = false;
				}
			}

			void ITransaction.Cancel()
			{
				_isCancelled = true;
			}

			void ITransaction.Commit()
			{
				_isCommitted = true;
			}

			#endregion // Methods

			#region ITransaction Members

			bool ITransaction.OnTaskChanging(ProjectTask task)
			{
				// Returns false while finalizing, when a task is already held, or when BeginEdit
				// fails; in each case nothing is tracked.
				if (_isFinalizingTasks ||
					_task != null)
					return false;

				if (!task.BeginEdit())
					return false;

				_task = task;
				return true;
			}

			bool ITransaction.IsCancelling
			{
				get
				{
					return _isFinalizingTasks && this.IsCancelledResolved;
				}
			}

			ITransaction ITransaction.RootTransaction
			{
				get { return this; }
			}

			#endregion // ITransaction Members

			#region IsCancelledResolved

			private bool IsCancelledResolved
			{
				get
				{
					// The edit is cancelled unless Commit was called and Cancel was not. For
					// example, no calls means cancel, Commit alone means EndEdit, and Commit
					// followed by Cancel means cancel.
					return _isCancelled || !_isCommitted;
				}
			}

			#endregion // IsCancelledResolved
		}

		#endregion // Transaction

		#region InternalFlags enum

		/// <summary>
		/// Each member is a distinct power of two, so the states combine in one int and are tested
		/// with GetFlag.
		/// </summary>
		[Flags]
		private enum InternalFlags
		{
			IsEstimated = 1,
			IsPlaceholder = 2,
			IsManual = 4,
			IsMilestone = 8,
			IsBarHidden = 16,
			Rollup = 32,

			IsMarked = 64,
			IsActive = 128,

			IsSummary = 256,

			NeedsVerification = 512,
			ProcessingDirtyProps = 1024,
			RepositioningTask = 2048,
			IsExpanded = 4096,
			IsCritical = 8192,
			EffortDriven = 16384,
			ConstraintTypeHasBeenSet = 32768,
			IsPropertyBeingSetInternally = 65536,
			PreventValueSynchronization = 131072,
			InitializeTaskAfterProjectInitialization = 262144,
			IsMilestoneHasBeenSet = 524288,
			OutlineLevelNeedsVerification = 1048576,
			IsLocked = 2097152,
			IsAutoLeafOutsideProjectBounds = 4194304,
			IsLoadingData = 8388608,

			HadSchedulingConflictOnPreviousScheduling = 16777216,

			IsEstimatedHasBeenSet = 33554432,
		} 

		#endregion // InternalFlags enum

		#endregion

		#region Nested Types

		#region PendingChangeFlags

		/// <summary>
		/// None is zero so that no pending change can be tested for; Id is the only bit defined.
		/// </summary>
		[Flags]
		private enum PendingChangeFlags
		{
			None = 0,
			Id = 1
		} 

		#endregion // PendingChangeFlags
		#endregion // Nested Types
	} 
	#endregion // Implementation
	#endregion // ProjectTask class
}
