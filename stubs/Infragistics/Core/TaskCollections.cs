// Stand-in for the three Infragistics task collections behind ProjectTask.Tasks, .Predecessors/
// .Successors and .Resources: ChildProjectTaskCollection, ProjectTaskDependencyCollection and
// ProjectTaskResourceCollection. Written from the calls in InfragisticsWPF4.v15.2 and the RenneBex projects.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// The child tasks of a task. Adding sets the child's Parent (and so its Project), OutlineLevel and
    /// Index and makes the owner a summary; removing detaches the child. The owner hears every change.
    /// </summary>
    public class ChildProjectTaskCollection : ObservableCollection<ProjectTask>
    {
        private readonly ProjectTask _owner;
        private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();

        public ChildProjectTaskCollection(ProjectTask owner)
        {
            _owner = owner;
        }

        public PropertyChangeListenerList PropChangeListeners { get { return _listeners; } }

        protected override void InsertItem(int index, ProjectTask item)
        {
            if (item.Parent != null && item.Parent != _owner)
                item.Parent.Tasks.Remove(item);

            base.InsertItem(index, item);
            item.Parent = _owner;
            item.InitializeOutlineLevel(_owner.OutlineLevel + 1);
            this.OnStructureChanged(index);
        }

        protected override void RemoveItem(int index)
        {
            ProjectTask item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
            this.OnStructureChanged(index);
        }

        protected override void ClearItems()
        {
            ProjectTask[] items = this.ToArray();
            base.ClearItems();
            foreach (ProjectTask item in items)
                item.Parent = null;

            this.OnStructureChanged(0);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            _listeners.Notify(this, "Items", e);
        }

        private void OnStructureChanged(int firstChangedIndex)
        {
            for (int i = firstChangedIndex; i < this.Count; i++)
                this[i].Index = i;

            _owner.VerifySummary();

            Project project = _owner.Project;
            if (project != null && !project.IsInitializingData)
                project.NumberTasks();
        }
    }

    /// <summary>
    /// The links of a task, predecessors or successors. A link is held by both of its tasks: adding or
    /// removing it at one end does the same at the other (To.Predecessors and From.Successors).
    /// </summary>
    public class ProjectTaskDependencyCollection : ObservableCollection<ProjectTaskDependency>
    {
        private readonly ProjectTask _owner;
        private readonly bool _isPredecessors;
        private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();

        public ProjectTaskDependencyCollection(ProjectTask owner, bool isPredecessors)
        {
            _owner = owner;
            _isPredecessors = isPredecessors;
        }

        public PropertyChangeListenerList PropChangeListeners { get { return _listeners; } }

        internal string IdTextPropertyName
        {
            get { return _isPredecessors ? ProjectTask.PredecessorsIdTextProperty : ProjectTask.SuccessorsIdTextProperty; }
        }

        /// <summary>The links as text, e.g. "3,5SS+2d": the other task's Id, then link type and lag.</summary>
        public string IdText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (ProjectTaskDependency link in this)
                {
                    if (sb.Length > 0)
                        sb.Append(',');
                    link.ToString(_isPredecessors, sb, CultureInfo.CurrentCulture);
                }

                return sb.ToString();
            }
            set
            {
                this.Clear();
                foreach (string part in (value ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    this.Add(ProjectTaskDependency.Parse(part.Trim(), _owner, _isPredecessors, CultureInfo.CurrentCulture));
            }
        }

        public ProjectTaskDependency Add(ProjectTask task, ProjectTaskLinkType link)
        {
            return this.Add(task, link, ProjectDuration.Null);
        }

        public ProjectTaskDependency Add(ProjectTask task, ProjectTaskLinkType link, ProjectDuration lag)
        {
            ProjectTaskDependency dependency = ProjectTaskDependency.Create(_owner, _isPredecessors, task, link, lag);
            this.Add(dependency);
            return dependency;
        }

        protected override void InsertItem(int index, ProjectTaskDependency item)
        {
            base.InsertItem(index, item);

            ProjectTaskDependencyCollection otherEnd = this.OtherEnd(item);
            if (!otherEnd.Contains(item))
                otherEnd.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            ProjectTaskDependency item = this[index];
            base.RemoveItem(index);
            this.OtherEnd(item).Remove(item);
        }

        protected override void ClearItems()
        {
            ProjectTaskDependency[] items = this.ToArray();
            base.ClearItems();
            foreach (ProjectTaskDependency item in items)
                this.OtherEnd(item).Remove(item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            _listeners.Notify(this, "Items", e);
        }

        private ProjectTaskDependencyCollection OtherEnd(ProjectTaskDependency link)
        {
            return _isPredecessors ? link.From.Successors : link.To.Predecessors;
        }

        /// <summary>The link whose other end is the given task, or null.</summary>
        internal ProjectTaskDependency FromTask(ProjectTask task)
        {
            return this.FirstOrDefault(link => (_isPredecessors ? link.From : link.To) == task);
        }

        /// <summary>IdText is built from the Ids when read, so there is no cached text to refresh.</summary>
        internal void OnIdChanged()
        {
        }

        /// <summary>Removes the links whose two tasks are no longer in the same project.</summary>
        internal void RemoveInvalidLinks()
        {
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (this[i].From.Project != this[i].To.Project)
                    this.RemoveAt(i);
            }
        }

        /// <summary>
        /// A link between a task and its own ancestor or descendant is removed (when removeInvalid and
        /// the project does not ask to keep it) or refused with an exception.
        /// </summary>
        internal void CheckForCircularities(ProjectTaskDependencyCollection links, bool removeInvalid)
        {
            for (int i = links.Count - 1; i >= 0; i--)
            {
                ProjectTaskDependency link = links[i];
                if (!link.From.IsAncestorOf(link.To) && !link.To.IsAncestorOf(link.From))
                    continue;

                Project project = _owner.Project;
                if (removeInvalid && (project == null || !project.FireDependencyCircularityDetectedEvent(link, DependencyCircularityType.TaskDependsOnDescendant, true, link.To, link.From)))
                    links.RemoveAt(i);
                else
                    throw new ProjectInvalidOperationException(Project.GetString("LE_InvalidLinkToDescendantTask"));
            }
        }

        /// <summary>A summary task may follow its predecessor start or finish to start, and never one of its own descendants.</summary>
        internal static bool IsValidSummaryPredecessorLink(ProjectTaskDependency link)
        {
            return (link.Link == ProjectTaskLinkType.FinishToStart || link.Link == ProjectTaskLinkType.StartToStart)
                && !link.To.IsAncestorOf(link.From);
        }

        /// <summary>Removes (from both ends) a predecessor link that is not valid once its task is a summary.</summary>
        internal static void VerifySummaryLink(ProjectTaskDependency link)
        {
            if (!IsValidSummaryPredecessorLink(link))
                link.To.Predecessors.Remove(link);
        }
    }

    /// <summary>The resources assigned to a task; Names reads and writes them as text, e.g. "Crane, Crew[50%]".</summary>
    public class ProjectTaskResourceCollection : ObservableCollection<ProjectTaskResource>
    {
        private readonly ProjectTask _owner;
        private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();

        public ProjectTaskResourceCollection(ProjectTask owner)
        {
            _owner = owner;
        }

        public PropertyChangeListenerList PropChangeListeners { get { return _listeners; } }

        public string Names
        {
            get
            {
                var sb = new StringBuilder();
                foreach (ProjectTaskResource resource in this)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    resource.ToString(sb, r => r.ResourceId);
                }

                return sb.ToString();
            }
            set
            {
                this.Clear();
                foreach (string part in (value ?? string.Empty).Split(','))
                {
                    ProjectTaskResource resource = ProjectTaskResource.Parse(part, CultureInfo.CurrentCulture);
                    if (resource != null)
                        this.Add(resource);
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            _listeners.Notify(this, "Items", e);
            _owner.RaisePropertyChanged(ProjectTask.ResourcesTextProperty);
        }
    }
}
