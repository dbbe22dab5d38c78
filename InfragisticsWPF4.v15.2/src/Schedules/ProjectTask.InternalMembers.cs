using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Controls.Grids;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Linq;
namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents a task in a project.
	/// </summary>
	/// <value>
	/// In this release, GroupBy, Sort, Filter, and SumUp are not supported for data items of this type when data binding the XamGantt.
	/// </value>
	public partial class ProjectTask : PropertyChangeNotifierExtended
		, IProjectTask
	{
		/// <summary>
		/// The project root can never be resized.
		/// </summary>
		internal bool AllowResizeTaskResolved
		{
			get
			{
				if (this.IsProjectRoot)
					return false;

				return this.ResolveTaskSetting((s) => (s.AllowResizeTask));
			}
		}
		internal object DataItemInternal { get { return _dataItem; } }
				
		internal bool HadSchedulingConflictOnPreviousScheduling
		{
			get { return this.GetFlag(InternalFlags.HadSchedulingConflictOnPreviousScheduling); }
			set { this.SetFlag(InternalFlags.HadSchedulingConflictOnPreviousScheduling, value); }
		}

		internal bool HasActualValues
		{
			get
			{
				// A task counts as having actual values once an actual start is set or its actual
				// duration is nonzero. SetActive refuses to deactivate such a task.
				return this.ActualStart != null || this.ActualDuration.Duration != TimeSpan.Zero;
			}
		}

		internal bool HasPredecessorsOrSuccessors { get { return (_predecessors != null && _predecessors.Count > 0) || (_successors != null && _successors.Count > 0); } }
		internal bool HasResources { get { return (_resources != null && _resources.Count > 0); } }
		internal bool HasTasks { get { return _tasks != null && _tasks.Count > 0; } }

		/// <summary>
		/// A manual task with no start, finish or duration set as a value counts as inactive even
		/// when IsActive is true.
		/// </summary>
		internal bool IsActiveResolved
		{
			get
			{
				if (false == this.IsActive)
					return false;

				if (this.IsManual)
				{
					if (this.ManualStart.Type != ManualValueType.Value &&
						this.ManualFinish.Type != ManualValueType.Value &&
						this.ManualDuration.Type != ManualValueType.Value)
					{
						return false;
					}
				}

				return true;
			}
		}

		internal bool IsAutoLeafOutsideProjectBounds
		{
			get { return this.GetFlag(InternalFlags.IsAutoLeafOutsideProjectBounds); }
			set { this.SetFlag(InternalFlags.IsAutoLeafOutsideProjectBounds, value); }
		}

		internal bool IsBeingRepositioned
		{
			get { return this.GetFlag(InternalFlags.RepositioningTask); }
		}

		internal bool IsEstimatedHasBeenSet
		{
			get { return this.GetFlag(InternalFlags.IsEstimatedHasBeenSet); }
			private set { this.SetFlag(InternalFlags.IsEstimatedHasBeenSet, value); }
		}

		/// <summary>
		/// True whenever the task has no project.
		/// </summary>
		internal bool IsInitializingData { get { return _project == null || _project.IsInitializingData; } }

		internal bool IsLocked { get { return this.GetFlag(InternalFlags.IsLocked); } set { this.SetFlag(InternalFlags.IsLocked, value); } }

		internal bool IsMilestoneHasBeenSet
		{
			get { return this.GetFlag(InternalFlags.IsMilestoneHasBeenSet); }
			private set { this.SetFlag(InternalFlags.IsMilestoneHasBeenSet, value); }
		}

		internal bool IsProjectRoot { get { return this.Project != null && this == this.Project.RootTask; } }

		internal bool IsTransactionCancelling { get { return _currentTransaction != null && _currentTransaction.IsCancelling; } }

		internal ManualValueType ManualFinishType { get { return _manualFinish.Type; } }
		internal ManualValueType ManualStartType { get { return _manualStart.Type; } }

		/// <summary>
		/// Counts ancestors: the root is 0 and its direct children are 1. The parent chain is
		/// walked on every call.
		/// </summary>
		internal Int32 NestingDepth
		{
			get
			{
				int t = 0;
				ProjectTask parent = _parent;
				while (parent != null)
				{
					t++;
					parent = parent._parent;
				}

				return t;
			}
		}

		/// <summary>
		/// Null when the task has no parent or is the last child.
		/// </summary>
		internal ProjectTask NextSibling
		{
			get
			{
				var index = this.Index;

				if (index < 0)
					return null;

				var parent = _parent;

				if (parent == null || index == parent.Tasks.Count - 1)
					return null;

				return parent.Tasks[index + 1];
			}
		}

		internal bool PreventValueSynchronization
		{
			get { return this.GetFlag(InternalFlags.PreventValueSynchronization); }
			set { this.SetFlag(InternalFlags.PreventValueSynchronization, value); }
		}

		internal string PreviouslySetValue { get { return _previouslySetValue; } }


		internal ProjectTaskSettings Settings { get { return null; } }

		/// <summary>
		/// Events are suppressed while data initializes or loads and while a task is being
		/// repositioned.
		/// </summary>
		internal bool ShouldFireEvents { get { return false == this.IsInitializingData && false == this.GetFlag(InternalFlags.IsLoadingData) && false == this.GetFlag(InternalFlags.RepositioningTask); } }
		/// <summary>
		/// Slot 54 holds the snapshot taken by BeginEdit. It is null when no edit is open.
		/// </summary>
		private IPropertyStorage<ProjectTask, Int32> BeginEditData { get { return StorageProps.Info.Instance._defaultStorage.GetValue<IPropertyStorage<ProjectTask, Int32>>(this, StorageProps.BeginEditData); } set { StorageProps.Info.Instance._defaultStorage.SetValue<IPropertyStorage<ProjectTask, Int32>>(this, StorageProps.BeginEditData, value); } }

		/// <summary>
		/// Can be null. Reading it never creates the collection.
		/// </summary>
		internal ChildProjectTaskCollection TasksIfAllocated { get { return _tasks; } }

		#region Methods



		/// <summary>
		/// The cached index is only a hint. It is rechecked against the parent's collection, falls
		/// back to IndexOf when stale, and is -1 when there is no parent.
		/// </summary>
		private void VerifyIndex()
		{
			var index = _index;

			var parent = _parent;

			if (parent != null)
			{
				var children = parent.Tasks;

				// Make sure that our index hasn't changed.  If it has, requery IndexOf.
				if (index < 0 || index >= children.Count || children[index] != this)
					index = children.IndexOf(this);
			}
			else
				index = -1;

			if (index != _index)
				_index = index;
		}

		/// <summary>
		/// Deletes this task and any descendant tasks.
		/// </summary>
		/// <returns>True if the task was deleted, otherwise false.</returns>
		public Boolean Delete()
		{
			return this.Delete(true);
		}
		/// <summary>
		/// Returns false when verification fails, when the task has no parent (the root or a
		/// detached task), or when the Deleting event or the removal is cancelled.
		/// </summary>
		internal Boolean Delete(Boolean performVerification)
		{
			if (performVerification && false == this.VerifyCanDelete())
				return false;

			if (this.Parent == null)
				return false;

			// Project and ShouldFireEvents are read before the removal, so that Deleted is raised
			// against the project the task belonged to.
			var shouldFireEvents = this.ShouldFireEvents;
			var project = this.Project;

			if (project != null)
			{
				if (shouldFireEvents)
				{
					var e = new ProjectTaskDeletingEventArgs(this);
					project.OnTaskDeleting(e);

					if (e.Cancel)
						return false;
				}
			}

			// Setting parent to null will perform all necessary synchronization operations 
			// (updating summary tasks, updating resources, removing links, etc.).
			this.Parent.Tasks.RemoveAt(this.Index);

			// If parent isn't null, it's canceling.
			if (this.Parent != null)
				return false;

			if (project != null)
			{
				if (shouldFireEvents)
					project.OnTaskDeleted(new ProjectTaskDeletedEventArgs(this));
			}

			return true;
		}

		/// <summary>
		/// Gets the specified time zone-adjusted date of the task as represented in the local time zone.
		/// </summary>
		/// <param name="dateProperty">The date to retrieve.</param>
		/// <param name="token">The time zone to use for computing the local time of the current system.</param>
		/// <returns>The local time that corresponds to the time zone token argument.</returns>
		/// <remarks><para><b>GetLocal</b> and <see cref="SetLocal">SetLocal</see> work together so that users can treat dates as if they were always represented in the 
		/// local time zone, while still maintaining the correct time in relation to the parent <see cref="Project"/>. The project file itself does not include time 
		/// zone information, so users should use the local time zone to present dates. In a corporation, all project data should use the same local time 
		/// zone, such as GMT+0000 (UTC).</para>
		/// <para>If a user wants to represent dates in a time zone other than the local time zone, which is not normally used when creating or presenting a project 
		/// file, such as when a corporation has offices in both London (GMT+0000) and New York (GMT-0500), users would interact with dates in the local time zone. 
		/// A project manager in New York could open a project created by a manager in London and use <see cref="SetLocal">SetLocal</see> with a time zone of GMT+0000, 
		/// if all tasks take place in London. When setting the time, passing in the time for London causes the New York time zone token to return the time for 
		/// New York. The user in New York would then call <b>GetLocal</b> with a time zone of GMT-0500 to retrieve and display times in the New York time zone.</para></remarks>
		public DateTime? GetLocal(ProjectTaskDateProperty dateProperty, TimeZoneToken token)
		{
			return _datePropertyHelpers[(int)dateProperty].GetUtcAsLocal(this, token);
		}

		/// <summary>
		/// Increases the indentation level of this task.
		/// </summary>
		public void Indent()
		{
			if (false == this.AllowChangeIndentationResolved)
				throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidOperationBasedOnTaskAndProjectPermissions", "Indent", this));

			// The transaction is disposed before the reset lock is released. It commits only if
			// IndentImpl returns normally, so an exception leaves its changes uncommitted.
			using (IDisposable collectionViewResetLock = this.SuspendCollectionViewReset())
			using (ITransaction transaction = this.CreateTransaction())
			{
				this.IndentImpl();

				transaction.Commit();
			}
		}
		private void IndentImpl()
		{
			this.VerifyCanModify();

			if (this.IsInitializingData)
                throw new InvalidOperationException(Project.GetString("LE_InvalidMethodCallWhileInitializing", "Indent"));

			var parent = this.Parent;

			if (parent != null)
			{
				var index = this.Index;

				// If the task is already the root child with Index 0 then return.
				if (index == 0)
					return;

				var project = this.Project;

				ProjectTaskIndentingEventArgs e;

				if (project != null && this.ShouldFireEvents)
				{
					e = new ProjectTaskIndentingEventArgs(this);
					project.OnTaskIndenting(e);

					if (e.Cancel)
						return;
				}

				// The previous sibling becomes the new parent.
				var newParent = parent.Tasks[index - 1];

				// Because of the way the FromTaskID, etc.. are serialized in the client code, we
				// may have a link serialized from a predecessor task to a child of a summary task.
				// If we indent the task at hand, then the child of its new parent will be a descendant
				// of the task being moved and we need to ensure we delete those links.
				if (newParent.IsSummary == false && newParent.Predecessors.Count > 0)
				{
					for (int i = newParent.Predecessors.Count - 1; i >= 0; i--)
					{
						var link = newParent.Predecessors[i];
						ProjectTaskDependencyCollection.VerifySummaryLink(link);
					}
				}
				// After the move, this task becomes an ancestor of the new parent's children. Any
				// predecessor or successor of the new parent that is this task's descendant would
				// then link a task to its own subtree. If the circularity handler returns false,
				// the link is removed; if it returns true, or there is no project, the indent
				// throws. The loop walks backward so removals don't shift entries still to be
				// visited.
				for (int i = newParent.Predecessors.Count - 1; i >= 0; i--)
				{
					var link = newParent.Predecessors[i];
					if (false == link.From.IsDescendantOf(this))
						continue;

					if (project != null)
					{
						if (false == project.FireDependencyCircularityDetectedEvent(link, DependencyCircularityType.TaskDependsOnDescendant, true, link.To, link.From))

							// Delete the link from both the parent and child.
							newParent.Predecessors.RemoveAt(i);
						else
							throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
					}
					else
						throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
				}
				for (int i = newParent.Successors.Count - 1; i >= 0; i--)
				{
					var link = newParent.Successors[i];
					if (false == link.To.IsDescendantOf(this))
						continue;

					if (project != null)
					{
						if (false == project.FireDependencyCircularityDetectedEvent(link, DependencyCircularityType.TaskDependsOnDescendant, true, link.To, link.From))
							// Delete the link from both the parent and child.
							newParent.Successors.RemoveAt(i);
						else
							throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
					}
					else
						throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
				}

				// IsDescendantOf excludes the task itself, so direct links between this task and
				// its new parent are caught here instead. Once the move is done, such a link would
				// join a task to its own parent.
				var parentLink = this.Predecessors.FromTask(newParent) ?? this.Successors.FromTask(newParent);
				if (parentLink != null)
				{
					if (project != null)
					{
						if (false == project.FireDependencyCircularityDetectedEvent(parentLink, DependencyCircularityType.TaskDependsOnDescendant, true, parentLink.To, parentLink.From))
						{
							// Delete the link from both the parent and child.
							var linksCollection = parentLink.To == this ? this.Predecessors : this.Successors;
							linksCollection.Remove(parentLink);
						}
						else
							throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
					}
					else
						throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
				}

				// The new parent summary task will no longer be manual so we need to reset the start/finish states.
				// Otherwise we may get invalid dates if the project has not been recalculated.
				if (newParent.IsSummary == false)
				{
					// The new parent stops being manual only when none of its manual start, finish
					// or duration is set.
					if (newParent.IsManual)
					{
						var valueType = newParent.ManualStart.Type;
						if (valueType == ManualValueType.Null &&
							newParent.ManualFinish.Type == ManualValueType.Null &&
							newParent.ManualDuration.Type == ManualValueType.Null)
						{
							newParent.IsManual = false;
						}
					}
				}

				// This will correctly position the task at the new index.
				this.Reposition(newParent);

				ReadOnlyCollection<ProjectTask> cycle;
				ReadOnlyCollection<ProjectTaskDependency> cycleDependencies;
				// The dependency graph is re-sorted after the move because the task now inherits
				// its new parent's links, which can close a cycle. If the circularity handler
				// returns false, every link in the cycle is removed from its From task and the
				// method returns without raising Indented. If it returns true, the indent fails
				// with an exception.
				TaskDependencyGraph.TopologicalSort(this, true, false, null, null, out cycle, out cycleDependencies);
				if (cycle != null)
				{
					if (false == project.FireDependencyCircularityDetectedEvent(cycle, cycleDependencies, DependencyCircularityType.CircularDependency, false))
					{
						for (int i = 0; i < cycleDependencies.Count; i++)
						{
							var fromTask = cycleDependencies[i].From;

							// Delete the link from both the parent and child.
							fromTask.Successors.Remove(cycleDependencies[i]);
						}

						return;
					}
					else
						throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidCircularDependencyLinkChain"));
				}

				if (project != null && this.ShouldFireEvents)
					project.OnTaskIndented(new ProjectTaskIndentedEventArgs(this));
			}
		}
		/// <summary>
		/// Gets a value that indicates whether this task is an ancestor of the specified task.
		/// </summary>
		/// <param name="task">The descendant task.</param>
		/// <returns>True if this task is an ancestor of the specified task, otherwise false is returned.</returns>
		/// <remarks><para>Use this method to determine whether a specified task is a descendant of another task.</para></remarks>
		public Boolean IsAncestorOf(ProjectTask task)
		{
			// The walk starts at the given task's parent, so a task is never its own ancestor.
			CoreUtilities.ValidateNotNull(task);

			while ((task = task.Parent) != null)
			{
				if (task == this)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets a value that indicates whether this task is a descendant of the specified task.
		/// </summary>
		/// <param name="task">The potential ancestor task.</param>
		/// <returns>True if the task is a descendant of the specified task, otherwise false is returned.</returns>
		/// <remarks><para>Use this method to determine whether a specified task contains another task.</para></remarks>
		public Boolean IsDescendantOf(ProjectTask task)
		{
			CoreUtilities.ValidateNotNull(task);
			return task.IsAncestorOf(this);
		}

		/// <summary>
		/// Decreases the indentation level of this task.
		/// </summary>
		public void Outdent()
		{
			if (false == this.AllowChangeIndentationResolved)
				throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidOperationBasedOnTaskAndProjectPermissions", "Outdent", this));

			using (IDisposable collectionViewResetLock = this.SuspendCollectionViewReset())
			using (ITransaction transaction = this.CreateTransaction())
			{
				this.OutdentImpl();

				transaction.Commit();
			}
		}
		private void OutdentImpl()
		{
			this.VerifyCanModify();

			if (this.IsInitializingData)
				throw new InvalidOperationException(Project.GetString("LE_InvalidMethodCallWhileInitializing", "Outdent"));

			var parent = this.Parent;

			if (parent != null)
			{
				var grandParent = parent.Parent;

				// Bail if we are already at the root level task, because we cannot outdent our parent.
				if (grandParent == null)
					return;

				var project = this.Project;

				if (project != null && this.ShouldFireEvents)
				{
					var e = new ProjectTaskOutdentingEventArgs(this);
					project.OnTaskOutdenting(e);

					if (e.Cancel)
						return;
				}

				// Despite its name, this holds this task's own index among its siblings, not the
				// parent's index.
				int parentIndex = this.Index;
				var siblings = parent.Tasks;

				// Need to check for links to all subsequent siblings, not just the next siblings. Also
				// we have to check for links to any subsequent siblings' descendants whose level has changed.
				if (this.HasPredecessorsOrSuccessors && parentIndex < siblings.Count)
				{
					// Make sure the child-parent relationships are not corrupt. Otherwise you can
					// get index out of range exceptions in this method.
					//
					parent.VerifyChildIndexes();

					// Links are gathered first and removed afterwards, because removing them while
					// enumerating Successors or Predecessors would change the collections being
					// iterated.
					var linksToRemove = new List<ProjectTaskDependency>();

					foreach (var dependency in this.Successors)
					{
						ProjectTask t = dependency.To;
						// This climbs from the linked task to its ancestor at this task's sibling
						// level. A linked task outside the parent's subtree climbs to null and its
						// link is kept.
						while (t != null && t.Parent != _parent)
							t = t.Parent;

						if (t != null && t.Index > parentIndex)
							linksToRemove.Add(dependency);
					}

					foreach (var dependency in this.Predecessors)
					{
						ProjectTask t = dependency.From;
						while (t != null && t.Parent != _parent)
							t = t.Parent;

						if (t != null && t.Index > parentIndex)
							linksToRemove.Add(dependency);
					}

					if (linksToRemove.Count > 0)
					{
						foreach (var link in linksToRemove)
						{
							if (project != null)
							{
								if (false == project.FireDependencyCircularityDetectedEvent(link, DependencyCircularityType.TaskDependsOnDescendant, true, link.To, link.From))
									// Delete the link from both the parent and child.
									link.From.Successors.Remove(link);
								else
									throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
							}
							else
								throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
						}
					}
				}

				// Transfer all of the following siblings to the child collection of the
				// task being moved, so that the siblings become 'children' of the task being moved.
				var oldChildCount = this.Tasks.Count;
				if (parentIndex < siblings.Count)
				{
					var nextIndex = parentIndex + 1;
					for (int i = 0, count = siblings.Count - nextIndex; i < count; i++)
						siblings[nextIndex].Reposition(this, oldChildCount++, false);
				}

				// This will correctly position the task after its parent (which places it at the end ofthe root task collection).
				var parentParentIndex = parent.Index;
				this.Reposition(grandParent, parentParentIndex + 1, true);

				if (project != null && this.ShouldFireEvents)
					project.OnTaskOutdented(new ProjectTaskOutdentedEventArgs(this));
			}
		}

		/// <summary>
		/// Moves this task to the specified location relative to another task.
		/// </summary>
		/// <param name="relativeTask">The task used as a reference in the positioning operation.</param>
		/// <param name="relativePosition">The <see cref="ProjectTaskRelativePosition"/> to use in the positioning operation.</param>
		/// <remarks><para>To position this task as a child of the first task, use the <see cref="ProjectTaskRelativePosition">ProjectTaskRelativePosition.FirstChild</see> enum.</para>
		/// <para>To position this task as a child of the last task, use the <see cref="ProjectTaskRelativePosition">ProjectTaskRelativePosition.LastChild</see> enum.</para>
		/// <para>To position this task as the task before the first task, use the <see cref="ProjectTaskRelativePosition">ProjectTaskRelativePosition.BeforeTask</see> enum.</para>
		/// <para>To position this task as the next task after the first task, use the <see cref="ProjectTaskRelativePosition">ProjectTaskRelativePosition.AfterTask</see> enum.</para></remarks>
		public void Reposition(ProjectTask relativeTask, ProjectTaskRelativePosition relativePosition)
		{
			this.VerifyCanModify();

            CoreUtilities.ValidateNotNull(relativeTask, "relativeTask");

			if (relativeTask == this)
				return;

			// A reposition cannot start while another one on this task is still running.
			if (this.GetFlag(InternalFlags.RepositioningTask))
				throw new InvalidOperationException(Project.GetString("LE_RepositionAlreadyInProgress"));

			if (this.Project != relativeTask.Project)
				throw new InvalidOperationException(Project.GetString("LE_InvalidOperationForTasksInDifferentProjects", "Reposition"));

			ProjectTask newParent;
			Int32 index;

			switch (relativePosition)
			{
				case ProjectTaskRelativePosition.FirstChild:
					newParent = relativeTask;
					index = 0;
					break;
				case ProjectTaskRelativePosition.LastChild:
					newParent = relativeTask;
					index = relativeTask.Tasks.Count;
					break;
				case ProjectTaskRelativePosition.BeforeTask:
					newParent = relativeTask.Parent;
					index = relativeTask.Index;
					break;
				default:
					newParent = relativeTask.Parent;
					index = relativeTask.Index + 1;
					break;
			}

			// Moving to a different position under the same parent.
			if (newParent == this.Parent)
			{
				// Adjust the index to be inserted, if moving this task after its current task.
				if (index > this.Index)
					index--;
			}

			using (var transaction = this.CreateTransaction())
			{
				this.Reposition(newParent, index, true);

				transaction.Commit();
			}
		}

		/// <summary>
		/// Applies link constraints to the selected task.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this method is called on a <see cref="ProjectTask"/> then if it is a manually-scheduled task, the task will be 
		/// scheduled according to its predecessors and successors (links).
		/// </para>
		/// <para>
		/// If the task has its <see cref="ProjectTask.IsManual"/> property set to false, then no action is taken 
		/// since automatically-scheduled tasks are scheduled automatically according to their 
		/// <see cref="ProjectTask.Predecessors"/> and <see cref="ProjectTask.Successors"/> collections.
		/// </para>
		/// </remarks>
		public void RespectLinks()
		{
			this.VerifyCanModify();

			var project = this.Project;

			// If this task exists outside of the Project then bail since we do not need to respect links
			// for stand-alone manual-scheduled tasks.
			if (project == null)
				return;

			// If the task is not a manual-scheduled task then bail.
			if (false == this.IsManual)
				return;

			// If the task has no links (predecessors or successors) then return since there is nothing to do.
			if (this.Predecessors.Count == 0 && this.Successors.Count == 0)
				return;

			// A true result means the task's dates were changed to respect its links, so the
			// project needs a recalculation.
			if (project.RespectLinksOnTask(this, false))
			{
				// Need to manually trigger a Recalculate after knocking the task free of its links.
				project.Recalculate();
			}
		}

		/// <summary>
		/// Calculates the specified time zone-adjusted date on the task and synchronizes other time zone-adjusted dates on the task 
		/// based on data relationships.
		/// </summary>
		/// <param name="dateProperty">The date to calculate.</param>
		/// <param name="token">The time zone to use for computing the local time of the current system.</param>
		/// <param name="dateTime">The new date that results from passing in a time zone-adjusted task date.</param>
		/// <remarks><para><b>SetLocal</b> and <see cref="GetLocal">GetLocal</see> work together so that users can treat dates as if 
		/// they were always represented in the local time zone, while still maintaining the correct time in relation to the parent <see cref="Project"/>. The 
		/// project file itself does not include time zone information, so users should use the local time zone to present dates. In a corporation, all project 
		/// data should use the same local time zone, such as GMT+0000 (UTC).</para>
		/// <para>If a user wants to represent dates in a time zone other than the local time zone, which is not normally used when creating or presenting a project 
		/// file, such as when a corporation has offices in both London (GMT+0000) and New York (GMT-0500), users would interact with dates in the local time zone. 
		/// A project manager in New York could open a project created by a manager in London and use <b>SetLocal</b> with a time zone of GMT+0000, if all tasks 
		/// take place in London. When setting the time, passing in the time for London causes the New York time zone token to return the time for New York. The 
		/// user in New York would then call <see cref="GetLocal">GetLocal</see> with a time zone of GMT-0500 to retrieve and display times in the New York time zone.</para></remarks>
		public void SetLocal(ProjectTaskDateProperty dateProperty, TimeZoneToken token, DateTime? dateTime)
		{
			this.SetLocalInternal(dateProperty, token, dateTime, false);
		}
		#endregion Methods




		#region Transaction Related
		/// <summary>
		/// Only the first call takes a snapshot of the current values. Later calls return false and
		/// leave that snapshot intact until the edit ends. The live storage is saved in slot 55 of
		/// the snapshot, and the task switches to the default storage while the edit is open.
		/// </summary>
		internal Boolean BeginEdit()
		{
			var storage = this.BeginEditData;
			if (storage == null)
			{
				this.BeginEditData = storage = StorageProps.Info.Instance.CreateDefaultDictionaryStorage();
				StorageProps.Info.Instance.CopyValuesHelper(this, StorageProps.Info.Instance._defaultStorage, storage, true, null);

				storage.SetValue<IPropertyStorage<ProjectTask, Int32>>(this, StorageProps.BeginEditData_OrigStorage, _storage);
				_storage = StorageProps.Info.Instance._defaultStorage;
				return true;
			}
			return false;
		}

		internal Boolean CancelEdit()
		{
			return this.EndEditHelper(true);
		}

		internal Boolean EndEdit()
		{
			return this.EndEditHelper(false);
		}
		#endregion // Transaction Related

		#region Percent Complete Calculation

		internal Decimal CalculatePercentComplete(Dictionary<ProjectTask, TimeSpan> actualDurations)
		{
			Boolean someTasksStarted;
			return this.CalculatePercentComplete(actualDurations, out someTasksStarted);
		}
		internal Decimal CalculatePercentComplete(out Boolean someTasksStarted)
		{
			return this.CalculatePercentComplete(null, out someTasksStarted);
		}
		/// <summary>
		/// Percent complete is weighted by the scheduled duration of every leaf descendant, with
		/// nested summaries flattened. Example: leaves of 10d (5d actual) and 30d (0d actual) give
		/// 5 / 40 * 100 = 12.5.
		/// </summary>
		private Decimal CalculatePercentComplete(Dictionary<ProjectTask, TimeSpan> actualDurations, out Boolean someTasksStarted)
		{
			// If the root task doesn't have any children then always return 0.
			if (this.IsProjectRoot && this.Tasks.Count == 0)
			{
				someTasksStarted = false;
				return 0;
			}

			var totalActualDurationOfChildren = TimeSpan.Zero;
			var totalScheduledDurationOfChildren = TimeSpan.Zero;
			var allTasksComplete = true;
			someTasksStarted = false;

			CalculatePercentCompleteHelper(this, actualDurations, ref totalActualDurationOfChildren, ref totalScheduledDurationOfChildren, ref allTasksComplete, ref someTasksStarted);

			if (totalScheduledDurationOfChildren != TimeSpan.Zero)
				return (100 * totalActualDurationOfChildren.Ticks) / (Decimal)totalScheduledDurationOfChildren.Ticks;

			// With zero total scheduled duration (for example only milestones), the result is 100
			// if every leaf is at 100% and 0 otherwise. A non-root task with no leaf descendants
			// gets 100, because allTasksComplete stays true.
			return allTasksComplete ? 100 : 0;
		}

		private static void CalculatePercentCompleteHelper(
			ProjectTask task, Dictionary<ProjectTask, TimeSpan> actualDurations,
			ref TimeSpan totalActualDurationOfChildren,
			ref TimeSpan totalScheduledDurationOfChildren,
			ref Boolean allTasksComplete, ref Boolean someTasksStarted
			)
		{
			foreach (var child in task.Tasks)
			{
				if (child.IsSummary)
					CalculatePercentCompleteHelper(child, actualDurations,
						ref totalActualDurationOfChildren, ref totalScheduledDurationOfChildren,
						ref allTasksComplete, ref someTasksStarted);
				else
				{
					// Use the precalculated actual duration of the child task when one is provided.
					//
					TimeSpan actualDuration;
					// A duration found in the supplied dictionary takes precedence over the
					// child's stored ActualDuration. Children missing from it fall back to the
					// stored value.
					if (actualDurations == null || !actualDurations.TryGetValue(child, out actualDuration))
					{
						var childActualDuration = child.ActualDuration;
						actualDuration = childActualDuration.Duration;
					}

					totalActualDurationOfChildren = totalActualDurationOfChildren + actualDuration;
					totalScheduledDurationOfChildren = totalScheduledDurationOfChildren + child.ScheduledDuration.Duration;
					allTasksComplete = allTasksComplete && child.PercentComplete == 100;
					someTasksStarted |= child.PercentComplete != 0;
				}
			}
		}
		#endregion Percent Complete Calculation

		#region CreateTransaction
		/// <summary>
		/// If a transaction is already open, a nested wrapper is returned so that only the outer
		/// one commits. An empty transaction is returned when no sync updates are wanted outside a
		/// recalculation, and also during loading or initialization.
		/// </summary>
		internal ITransaction CreateTransaction(Boolean willPerformSyncUpdates = true)
		{
			if (_currentTransaction != null)
				return new NestedTransaction(_currentTransaction);

			var project = this.Project;

			if (
				!willPerformSyncUpdates &&
				(
				 project == null ||
				 !project.IsRecalculating
				)
				)
			{
				return NestedTransaction.Empty;
			}

			// IsInitializingData is true whenever _project is null, so a project exists past this
			// check.
			if (this.GetFlag(InternalFlags.IsLoadingData)
				|| this.IsInitializingData )
			{
				return NestedTransaction.Empty;
			}

			var transaction = this.Project.CreateTransaction();
			// The task records the root transaction only when it is accepted. OnTransactionClosed
			// clears the reference.
			if (transaction.OnTaskChanging(this))
			{
				_currentTransaction = transaction.RootTransaction;
			}

			return transaction;
		}
		#endregion CreateTransaction

		#region DeferProjectRecalculate


		// Need to defer recalculate across all tasks in the task hierarchy
		//
		internal IDisposable DeferProjectRecalculate()
		{
			var project = this.Project;
			if (project != null)
				return project.DeferRecalculate();

			return ProjectUtilities.EmptyDisposable.Instance;
		}
		#endregion // DeferProjectRecalculate

		#region Helper methods for getting resolved dates

		/// <summary>
		/// Fallback order: the task's start, its actual start, its finish minus the duration, the
		/// project start when scheduling from start, and otherwise the project finish minus the
		/// duration. The duration is the manual one when set, otherwise the project default.
		/// </summary>
		internal DateTime GetResolvedStart(TimeZoneToken token)
		{
			var start = this.GetLocal(ProjectTaskDateProperty.Start, token);
			if (start != null)
				return start.Value;

			// For summary tasks, if start is null, we can use actual dates.
			var actualStart = this.GetLocal(ProjectTaskDateProperty.ActualStart, token);
			if (actualStart != null)
				return actualStart.Value;

			var manualDuration = this.ManualDuration;
			var duration = manualDuration.Type == ManualValueType.Value ? manualDuration.Value.Value
				: _project.CreateDefaultDuration(this.DurationFormat, this.IsEstimated);

			var finish = this.GetLocal(ProjectTaskDateProperty.Finish, token);
			if (finish != null)
				return (DateTime)_project.DateCalculator.Subtract(finish, duration, this, true, false);

			// Handle case where start date is determined by the project start date.
			if (_project.IsScheduledFromStart)
			{
				start = _project.GetLocal(ProjectDateProperty.Start, token);

				// This method is not used when the Project is invalid, so a missing date here represents
				// an error in the application state and an exception is advisable.
				return (DateTime)start;
			}

			var projectFinish = _project.GetLocal(ProjectDateProperty.Finish, token);

			// This method is not used when the Project is invalid, so an invalid duration or a missing date here
			// represents an error in the application state and an exception is advisable.
			return (DateTime)_project.DateCalculator.Subtract(projectFinish, duration, this, true, false); 
		}

		#endregion // Helper methods for getting resolved dates

		#region Internal Methods

		#region GetStoragePropValue
		internal T GetStoragePropValue<T>(Int32 prop)
		{
			return _storage.GetValue<T>(this, prop);
		}
		#endregion GetStoragePropValue


		#region GetDependencyCollection
		internal ProjectTaskDependencyCollection GetDependenciesIfAllocated(Boolean predecessors)
		{
			return predecessors ? _predecessors : _successors;
		}
		#endregion GetDependencyCollection

		#region GetTimePercentage
		/// <summary>
		/// Example: 2h of 8h gives 25. A zero total gives 100 when an actual finish is set and 0
		/// otherwise.
		/// </summary>
		internal Decimal GetTimePercentage(TimeSpan partialTime, TimeSpan totalTime)
		{
			if (totalTime.TotalMilliseconds == 0)
				return this.ActualFinish != null ? 100 : 0;

			return ((decimal)partialTime.TotalMilliseconds) * 100 / (decimal)totalTime.TotalMilliseconds;
		}
		#endregion GetTimePercentage

		#region HasDependency
		/// <summary>
		/// For predecessors the From task is compared, and for successors the To task. Unallocated
		/// collections return false without being created.
		/// </summary>
		internal Boolean HasDependency(ProjectTask task, Boolean predecessor)
		{
			var collection = this.GetDependenciesIfAllocated(predecessor);

			if (collection != null)
			{
				foreach (var td in collection)
				{
					var compareTask = predecessor ? td.From : td.To;
					if (compareTask == task)
						return true;
				}
			}
			return false;
		}
		#endregion HasDependency

		/// <summary>
		/// The verification flag is cleared before the level is set.
		/// </summary>
		internal void InitializeOutlineLevel(Int32 level)
		{
			this.SetFlag(InternalFlags.OutlineLevelNeedsVerification, false);

			// Set through SetField so that notification occurs.
			this.SetField<Int32>(ref _outlineLevel, level, "OutlineLevel", null);
		}

		#region InitializeDataItemStorage
		/// <summary>
		/// For a newly added item, the task's current values are copied into the item's storage.
		/// Otherwise the item's values are copied into the default storage. The task switches to
		/// the new storage even if the copy throws.
		/// </summary>
		internal void InitializeDataItemStorage(IPropertyStorage<ProjectTask, Int32> storage, Int32[] mappedProps, Boolean isAddItem)
		{			
			try
			{
				if (isAddItem)
					StorageProps.Info.Instance.CopyValuesHelper(this, StorageProps.Info.Instance._defaultStorage, storage, false, mappedProps);
				else
					StorageProps.Info.Instance.CopyValuesHelper(this, storage, StorageProps.Info.Instance._defaultStorage, false, mappedProps);

			}
			finally
			{
				_storage = storage;
			}
		}
		#endregion InitializeDataItemStorage

		#region IterateChangedProperties

		internal void IterateCurrentAndAncestorDependencies(Boolean iteratePredecessors, Func<ProjectTaskDependency, Boolean> callback)
		{
			this.IterateCurrentAndAncestorDependenciesHelper(iteratePredecessors, callback);
		}
		/// <summary>
		/// The walk stops below the project root, so the root's own links are never visited. A
		/// false result from the callback ends the whole walk, including the ancestors.
		/// </summary>
		private Boolean IterateCurrentAndAncestorDependenciesHelper(Boolean iteratePredecessors, Func<ProjectTaskDependency, Boolean> callback)
		{
			var links = this.GetDependenciesIfAllocated(iteratePredecessors);

			if (links != null)
			{
				foreach (var dependency in links)
				{
					if (false == callback.Invoke(dependency))
						return false;
				}
			}

			var parent = this.Parent;

			if (parent != null && false == parent.IsProjectRoot)
			{
				if (false == parent.IterateCurrentAndAncestorDependenciesHelper(iteratePredecessors, callback))
					return false;
			}

			return true;
		}
		#endregion IterateChangedProperties

		#region IterateTasks

		/// <summary>
		/// Pre-order walk. Only summaries are descended into, and a summary is passed to the action
		/// only when iterateSummaryTasks is true.
		/// </summary>
		internal void IterateTasks(Boolean iterateSummaryTasks, Action<ProjectTask> action)
		{
			var isSummary = this.IsSummary;
			if (!isSummary || iterateSummaryTasks)
				action(this);

			if (isSummary)
			{
				foreach (var task in this.Tasks)
					task.IterateTasks(iterateSummaryTasks, action);
			}
		}
		#endregion IterateTasks

		#region OnBeforeSynchronizeAllValues

		internal void OnBeforeSynchronizeAllValues()
		{
			this.SetFlag(InternalFlags.InitializeTaskAfterProjectInitialization, false);
		}
		#endregion OnBeforeSynchronizeAllValues

		#region OnProjectResourcesRemoved

		internal void OnProjectResourcesRemoved(ICollection<String> removedResources)
		{
			var resources = _resources;
			if (resources != null)
			{
				// The loop walks backward so that RemoveAt does not skip entries.
				for (int i = resources.Count - 1; i >= 0; i--)
				{
					if (removedResources.Contains(resources[i].ResourceId))
						resources.RemoveAt(i);
				}
			}
		}
		#endregion OnProjectResourcesRemoved

		#region OnProjectResourcesRemovedRecursive

		internal void OnProjectResourcesRemovedRecursive(ICollection<String> removedResources)
		{
			this.OnProjectResourcesRemoved(removedResources);

			if (this.HasTasks)
			{
				foreach (var child in this.Tasks)
					child.OnProjectResourcesRemovedRecursive(removedResources);
			}
		}
		#endregion OnProjectResourcesRemovedRecursive

		#region OnResourceNameChanged



		internal void OnResourceNameChanged()
		{
			if (_resources != null)
				this.OnPropertyChanged(ResourcesTextProperty);
		}
		#endregion OnResourceNameChanged

		#region OnResourceNameChangedRecursive



		internal void OnResourceNameChangedRecursive()
		{
			this.OnResourceNameChanged();

			if (this.HasTasks)
			{
				foreach (var child in this.Tasks)
					child.OnResourceNameChangedRecursive();
			}
		}
		#endregion OnResourceNameChangedRecursive

		#region OnTransactionClosed

		internal void OnTransactionClosed()
		{
			_currentTransaction = null;
		}
		#endregion OnTransactionClosed


		#region RemoveInvalidLinks
		/// <summary>
		/// Removes any invalid links in the predecessors and successors collections
		/// </summary>
		internal void RemoveInvalidLinks()
		{
			var successors = this._successors;

			if (successors != null)
				successors.RemoveInvalidLinks();

			var predecessors = this._predecessors;

			if (predecessors != null)
				predecessors.RemoveInvalidLinks();
		}
		#endregion RemoveInvalidLinks

		#region RemoveInvalidLinksRecursive
		/// <summary>
		/// Removes any invalid links in the predecessors and successors collections in itself and it's descendants
		/// </summary>
		internal void RemoveInvalidLinksRecursive()
		{
			this.RemoveInvalidLinks();

			if (this.HasTasks)
			{
				foreach (var child in this.Tasks)
					child.RemoveInvalidLinksRecursive();
			}
		}
		#endregion RemoveInvalidLinksRecursive

		#region ResetPropertyModificationFlags

		internal void ResetPropertyModificationFlags()
		{
			// Set directly to the flags since we don't want PropertyChange notifications to occur.
			this.IsEstimatedHasBeenSet = false;
			this.IsMilestoneHasBeenSet = false;
		}

		#endregion // ResetPropertyModificationFlags


		#region SetActive
		// The affectDescendants parameter allows a child task to be activated/deactivated on its own.
		internal void SetActive(Boolean newValue, Boolean affectDescendants)
		{
			if (false == newValue
				&& false == this.IsInitializingData
				&& this.HasActualValues
				)
			{
				throw new ProjectInvalidOperationException(Project.GetString("LE_CannotDeactivateTaskWithActualValues"));
			}

			// If the flag was already at this value, nothing propagates.
			if (false == this.SetNotificationFlag(InternalFlags.IsActive, newValue))
				return;

			var parent = this._parent;

			if (newValue && parent != null)
				parent.SetActive(newValue, false);

			var children = this._tasks;
			if (affectDescendants && children != null)
			{
				foreach (var child in children)
					child.SetActive(newValue, true);
			}
		}
		#endregion SetActive

		#region SetDataItemHelper


		internal void SetDataItemHelper(Object dataItem, Boolean raiseReset)
		{
			_dataItem = dataItem;

			if (raiseReset)
				this.RaisePropertyChanged(String.Empty);
		}
		#endregion SetDataItemHelper

		#region SetDurationValues
		/// <summary>
		/// The format and the estimated flag are assigned before the durations are rebuilt, and
		/// CompleteThrough is updated last because it is derived from ActualDuration. The actual
		/// duration is never marked as estimated.
		/// </summary>
		internal void SetDurationValues(ProjectDurationFormat durationFormat, Boolean isEstimated, TimeZoneToken token)
		{
			this.DurationFormat = durationFormat;
			this.IsEstimated = isEstimated;

			this.ActualDuration = this.ActualDuration.UpdateValues(durationFormat, false);
			this.ManualDuration = this.ManualDuration.UpdateValues(durationFormat, isEstimated);
			this.RemainingDuration = this.RemainingDuration.UpdateValues(durationFormat, isEstimated);
			this.SetScheduledDurationInternal(this.ScheduledDuration.UpdateValues(durationFormat, isEstimated), true);

			this.UpdateCompleteThrough(token);
		}
		#endregion SetDurationValues

		#region SetLocalInternal
		/// <summary>
		/// The previous internal-set flag is restored in finally, so nested and retried calls leave
		/// it as they found it.
		/// </summary>
		internal void SetLocalInternal(ProjectTaskDateProperty dateProperty, TimeZoneToken token, DateTime? dateTime, Boolean isSetInternally = true)
		{
			var oldInternalValue = this.GetFlag(InternalFlags.IsPropertyBeingSetInternally);

			try
			{
				this.SetFlag(InternalFlags.IsPropertyBeingSetInternally, isSetInternally);

				_datePropertyHelpers[(int)dateProperty].SetLocalAsUtc(this, token, dateTime, isSetInternally);
			}
			catch (MemberAccessException ex)
			{
				// Make sure the exception was thrown because of a DateTimeKind mismatch.
				if (ex.Message == null || false == ex.Message.Contains(dateProperty.ToString()))
					throw;

				var createdHelper = CreateDateHelper(dateProperty);

				if (createdHelper != null)
				{
					_datePropertyHelpers[(int)dateProperty] = createdHelper;
					this.SetLocalInternal(dateProperty, token, dateTime, isSetInternally);
				}
			}
			finally
			{
				this.SetFlag(InternalFlags.IsPropertyBeingSetInternally, oldInternalValue);
			}
		}
		#endregion SetLocalInternal

		#region TaskFromId
		/// <summary>
		/// Id 0 always means the root. When the flat list leaves out the root, ids shift down by
		/// one (id 1 is flatTasks[0]). Ids out of range return null.
		/// </summary>
		internal IProjectTask TaskFromId(Int32 id)
		{
			if (id == 0)
				return _project.RootTask;

			var flatTasks = _project.TaskCollectionViewManager.FlatTasks;
			if (false == flatTasks.IncludeRootTask)
				id -= 1;

			if (id < 0 || id >= flatTasks.Count)
				return null;

			return flatTasks[id];
		}
		#endregion TaskFromId

		#region UpdateCompleteThrough
		/// <summary>
		/// The actual finish wins when set. Otherwise the value is the actual start plus the actual
		/// duration on the project calendar. Without a project, CompleteThrough is set to null.
		/// </summary>
		internal void UpdateCompleteThrough(TimeZoneToken token)
		{
			DateTime? completeThrough = null;

			var actualFinish = this.GetLocal(ProjectTaskDateProperty.ActualFinish, token);
			if (actualFinish != null)
				completeThrough = actualFinish;
			else if (_project != null)
			{
				var actualStart = this.GetLocal(ProjectTaskDateProperty.ActualStart, token);

				completeThrough = _project.DateCalculator.Add(actualStart, (ProjectDuration)this.ActualDuration, this, true, false);
			}

			this.SetLocalInternal(ProjectTaskDateProperty.CompleteThrough, token, completeThrough);
		}
		#endregion UpdateCompleteThrough

		#endregion Internal Methods
	}
}
