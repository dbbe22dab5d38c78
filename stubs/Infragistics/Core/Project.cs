// Stand-in for the Infragistics Gantt Project and the scheduling-engine types ProjectTask (InfragisticsWPF4.v15.2) calls:
// Project, ProjectSettings, ProjectTaskSettings, the date calculator, the task view manager,
// TaskValueSynchronizer, ProjectRescheduler, TaskDependencyGraph, NestedTransaction. Written from the
// calls in InfragisticsWPF4.v15.2 and the RenneBex projects. Project holds the task tree (RootTask), loads it between
// BeginLoadData and EndLoadData and numbers the task Ids; the engine does no rescheduling here:
// its hooks report that there is nothing to do.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Schedules
{
    public class Project : PropertyChangeNotifierExtended
    {
        private readonly ProjectTask _rootTask = new ProjectTask();
        private readonly List<ProjectTask> _pendingRemoveLinks = new List<ProjectTask>();
        private readonly DateCalculator _dateCalculator = new DateCalculator();
        private readonly TaskCollectionViewManager _viewManager;
        private ProjectSettings _settings;
        private int _visibility;

        public Project()
        {
            _viewManager = new TaskCollectionViewManager(this);
            _rootTask.Project = this;
            _rootTask.VerifySummary();
        }

        /// <summary>The summary task of the whole project; the project's tasks are its descendants.</summary>
        public ProjectTask RootTask { get { return _rootTask; } }

        public DateTime Start { get; set; }

        public DateTime Finish { get; set; }

        public bool IsReadOnly { get; set; }

        public ProjectSettings Settings
        {
            get { return _settings; }
            set { _settings = value; this.OnPropertyChanged("Settings"); }
        }

        internal ProjectSettings SettingsResolved { get { return _settings ?? new ProjectSettings(); } }

        public ProjectTaskSettings TaskSettings { get; set; }

        /// <summary>Kept as an int, so the data class holds no field of a WPF type.</summary>
        public System.Windows.Visibility Visibility
        {
            get { return (System.Windows.Visibility)_visibility; }
            set { _visibility = (int)value; }
        }

        /// <summary>The localized text of a message key; the string table is not in the repo, so the key (and its arguments) stand for it.</summary>
        public static string GetString(string key, params object[] args)
        {
            return args == null || args.Length == 0 ? key : key + ": " + string.Join(", ", args);
        }

        #region Loading

        internal bool IsInitializingData { get; private set; }

        internal bool InitializeTasksAfterProjectInitialization { get; set; }

        internal bool VerifyLinksAfterInitialization { get; set; }

        public void BeginLoadData()
        {
            this.IsInitializingData = true;
        }

        /// <summary>
        /// Ends loading: tasks removed while loading lose their links to the project, the tasks whose
        /// initialization was put off are initialized, outline levels and links are verified, and the
        /// tasks are numbered.
        /// </summary>
        public void EndLoadData()
        {
            this.IsInitializingData = false;

            foreach (ProjectTask removed in _pendingRemoveLinks)
                removed.RemoveInvalidLinksRecursive();
            _pendingRemoveLinks.Clear();

            new ProjectTask.TaskInitializationHelper(_rootTask, false, false, null, false,
                this.VerifyLinksAfterInitialization, this.InitializeTasksAfterProjectInitialization).Invoke();
            this.InitializeTasksAfterProjectInitialization = false;
            this.VerifyLinksAfterInitialization = false;

            this.NumberTasks();
        }

        internal void AddPendingRemoveLinks(ProjectTask task)
        {
            _pendingRemoveLinks.Add(task);
        }

        /// <summary>The task settings are read by each task when needed, so there is nothing to push down.</summary>
        public void ApplyTaskSettings()
        {
        }

        /// <summary>Numbers the tasks in outline order: the root is 0, the first task 1, and so on.</summary>
        internal void NumberTasks()
        {
            int id = 0;
            foreach (ProjectTask task in _viewManager.AllTasks())
                task.Id = id++;
        }

        #endregion

        #region Scheduling (no rescheduling engine in the stand-in)

        internal bool IsRecalculating { get { return false; } }

        internal bool IsScheduledFromStart { get { return true; } }

        internal ProjectTaskConstraintType DefaultTaskConstraintType { get { return ProjectTaskConstraintType.AsSoonAsPossible; } }

        internal TimeZoneToken CalculationTimeZoneToken { get { return null; } }

        internal DateCalculator DateCalculator { get { return _dateCalculator; } }

        internal TaskCollectionViewManager TaskCollectionViewManager { get { return _viewManager; } }

        internal IDisposable DeferRecalculate()
        {
            return ProjectUtilities.EmptyDisposable.Instance;
        }

        internal void Recalculate()
        {
        }

        internal void TryRecalculateOnEdit()
        {
        }

        internal ITransaction CreateTransaction()
        {
            return NestedTransaction.Empty;
        }

        /// <summary>A new task lasts one day of the project's working time.</summary>
        internal ProjectDuration CreateDefaultDuration(ProjectDurationFormat format, bool isEstimated)
        {
            return new ProjectDuration(TimeSpan.FromMinutes(480), format == ProjectDurationFormat.Null ? ProjectDurationFormat.Days : format, isEstimated);
        }

        internal DateTime? GetLocal(ProjectDateProperty property, TimeZoneToken token)
        {
            return property == ProjectDateProperty.Start ? this.Start : this.Finish;
        }

        internal bool RespectLinksOnTask(ProjectTask task, bool isSetInternally)
        {
            return false;
        }

        /// <summary>No handler can object, so the operation goes ahead.</summary>
        internal bool FireTaskWarningEvent(ProjectTask task, ProjectTaskWarningType warningType)
        {
            return true;
        }

        /// <summary>No handler asks to keep a circular link, so the caller removes it.</summary>
        internal bool FireDependencyCircularityDetectedEvent(ProjectTaskDependency link, DependencyCircularityType type, bool canRemove, ProjectTask to, ProjectTask from)
        {
            return false;
        }

        internal bool FireDependencyCircularityDetectedEvent(ReadOnlyCollection<ProjectTask> cycle, ReadOnlyCollection<ProjectTaskDependency> links, DependencyCircularityType type, bool canRemove)
        {
            return false;
        }

        #endregion

        #region Task events (nobody subscribes in the stand-in)

        internal void OnTaskExpanding(ProjectTaskExpandingEventArgs e) { }
        internal void OnTaskExpanded(ProjectTaskExpandedEventArgs e) { }
        internal void OnTaskCollapsing(ProjectTaskCollapsingEventArgs e) { }
        internal void OnTaskCollapsed(ProjectTaskCollapsedEventArgs e) { }
        internal void OnTaskIndenting(ProjectTaskIndentingEventArgs e) { }
        internal void OnTaskIndented(ProjectTaskIndentedEventArgs e) { }
        internal void OnTaskOutdenting(ProjectTaskOutdentingEventArgs e) { }
        internal void OnTaskOutdented(ProjectTaskOutdentedEventArgs e) { }
        internal void OnTaskDeleting(ProjectTaskDeletingEventArgs e) { }
        internal void OnTaskDeleted(ProjectTaskDeletedEventArgs e) { }

        #endregion
    }

    public class ProjectSettings
    {
        public bool IsRootTaskVisible { get; set; }

        public string DateStringFormat { get; set; }
    }

    /// <summary>What the user may do to tasks; null leaves the choice to the default.</summary>
    public class ProjectTaskSettings
    {
        public bool? AllowChangeIndentation { get; set; }
        public bool? AllowDelete { get; set; }
        public bool? AllowDragDeadline { get; set; }
        public bool? AllowDragMilestone { get; set; }
        public bool? AllowDragPercentComplete { get; set; }
        public AllowDragSummaryTask? AllowDragSummary { get; set; }
        public bool? AllowDragTask { get; set; }
        public bool? AllowInsert { get; set; }
        public AllowDragSummaryTask? AllowResizeSummary { get; set; }
        public bool? AllowResizeTask { get; set; }
    }

    /// <summary>The stand-in keeps dates in the project's own time; a token names no time zone.</summary>
    public class TimeZoneToken
    {
    }

    /// <summary>Date arithmetic of the project calendar; the stand-in's calendar has no non-working time.</summary>
    internal class DateCalculator
    {
        internal DateTime? Add(DateTime? date, ProjectDuration duration, ProjectTask task, bool useTaskCalendar, bool isElapsed)
        {
            return date + duration.Duration;
        }

        internal DateTime? Subtract(DateTime? date, ProjectDuration duration, ProjectTask task, bool useTaskCalendar, bool isElapsed)
        {
            return date - duration.Duration;
        }

        internal ProjectDuration? Subtract(DateTime? finish, DateTime? start, ProjectTask task, bool useTaskCalendar, bool isElapsed)
        {
            return finish == null || start == null ? (ProjectDuration?)null : new ProjectDuration(finish.Value - start.Value, ProjectDurationFormat.Days, false);
        }
    }

    /// <summary>The project's tasks as a flat list in outline order (the view the Ids refer to).</summary>
    internal class TaskCollectionViewManager
    {
        private readonly Project _project;

        internal TaskCollectionViewManager(Project project)
        {
            _project = project;
        }

        internal FlatTaskList FlatTasks
        {
            get { return new FlatTaskList(this.AllTasks(), _project.SettingsResolved.IsRootTaskVisible); }
        }

        internal IDisposable DeferRefresh()
        {
            return ProjectUtilities.EmptyDisposable.Instance;
        }

        /// <summary>The root and all its descendants, each before its children.</summary>
        internal List<ProjectTask> AllTasks()
        {
            var tasks = new List<ProjectTask>();
            var stack = new Stack<ProjectTask>();
            stack.Push(_project.RootTask);
            while (stack.Count > 0)
            {
                ProjectTask task = stack.Pop();
                tasks.Add(task);
                ChildProjectTaskCollection children = task.TasksIfAllocated;
                for (int i = children == null ? -1 : children.Count - 1; i >= 0; i--)
                    stack.Push(children[i]);
            }

            return tasks;
        }
    }

    internal class FlatTaskList : ReadOnlyCollection<ProjectTask>
    {
        internal FlatTaskList(List<ProjectTask> allTasks, bool includeRootTask)
            : base(includeRootTask ? allTasks : allTasks.GetRange(1, allTasks.Count - 1))
        {
            this.IncludeRootTask = includeRootTask;
        }

        internal bool IncludeRootTask { get; private set; }
    }

    #region Engine

    internal class TaskValueSynchronizer
    {
        internal TaskValueSynchronizer(ProjectTask task, Project project, string propertyName, bool isChangedInternally)
        {
        }

        internal static bool DoesHandleChanges(string propertyName)
        {
            return false;
        }

        internal bool IsCancelled { get { return false; } }

        internal void SynchronizeAllValues()
        {
        }

        internal void ProcessChangedValue(object oldValue)
        {
        }
    }

    internal static class ProjectRescheduler
    {
        internal static bool DoesHandleTaskChanges(string propertyName)
        {
            return false;
        }
    }

    internal static class TaskDependencyGraph
    {
        internal static void TopologicalSort(ProjectTask task, bool includeDescendants, bool includeAncestors, object filter, object comparer,
            out ReadOnlyCollection<ProjectTask> cycle, out ReadOnlyCollection<ProjectTaskDependency> cycleDependencies)
        {
            cycle = null;
            cycleDependencies = null;
        }
    }

    /// <summary>A transaction inside another one: it commits nothing itself, a cancel cancels the outer one.</summary>
    internal class NestedTransaction : ITransaction
    {
        internal static readonly NestedTransaction Empty = new NestedTransaction(null);

        private readonly ITransaction _parent;

        internal NestedTransaction(ITransaction parent)
        {
            _parent = parent;
        }

        public void Cancel()
        {
            if (_parent != null)
                _parent.Cancel();
        }

        public void Commit()
        {
        }

        public bool OnTaskChanging(ProjectTask task)
        {
            return _parent != null && _parent.OnTaskChanging(task);
        }

        public bool IsCancelling { get { return _parent != null && _parent.IsCancelling; } }

        public ITransaction RootTransaction { get { return _parent == null ? this : _parent.RootTransaction; } }

        public void Dispose()
        {
        }
    }

    internal class ViewItemManager<T>
    {
        internal class IdToken
        {
            internal object DataItem { get; set; }
        }
    }

    #endregion

    #region Exceptions and event arguments

    public class ProjectInvalidOperationException : InvalidOperationException
    {
        public ProjectInvalidOperationException(string message)
            : base(message)
        {
        }
    }

    public class ProjectTaskEventArgs : EventArgs
    {
        public ProjectTaskEventArgs(ProjectTask task) { this.Task = task; }
        public ProjectTask Task { get; private set; }
    }

    public class ProjectTaskCancellableEventArgs : CancellableEventArgs
    {
        public ProjectTaskCancellableEventArgs(ProjectTask task) { this.Task = task; }
        public ProjectTask Task { get; private set; }
    }

    public class ProjectTaskExpandingEventArgs : ProjectTaskCancellableEventArgs { public ProjectTaskExpandingEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskCollapsingEventArgs : ProjectTaskCancellableEventArgs { public ProjectTaskCollapsingEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskIndentingEventArgs : ProjectTaskCancellableEventArgs { public ProjectTaskIndentingEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskOutdentingEventArgs : ProjectTaskCancellableEventArgs { public ProjectTaskOutdentingEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskDeletingEventArgs : ProjectTaskCancellableEventArgs { public ProjectTaskDeletingEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskExpandedEventArgs : ProjectTaskEventArgs { public ProjectTaskExpandedEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskCollapsedEventArgs : ProjectTaskEventArgs { public ProjectTaskCollapsedEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskIndentedEventArgs : ProjectTaskEventArgs { public ProjectTaskIndentedEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskOutdentedEventArgs : ProjectTaskEventArgs { public ProjectTaskOutdentedEventArgs(ProjectTask task) : base(task) { } }
    public class ProjectTaskDeletedEventArgs : ProjectTaskEventArgs { public ProjectTaskDeletedEventArgs(ProjectTask task) : base(task) { } }

    #endregion
}
