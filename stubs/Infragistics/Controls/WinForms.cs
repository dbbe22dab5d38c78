// Stand-in for the Infragistics WinForms Gantt printing pieces (Infragistics.Win, .Printing, .UltraWinGanttView,
// .UltraWinGanttView.Printing, .UltraWinSchedule) used for Gantt print and print preview. Compile-only: the
// view and print document derive from the plain WinForms/System.Drawing bases and draw nothing of their own;
// the schedule model (projects, tasks, columns, intervals) holds what the code puts in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using Infragistics.Win.UltraWinGanttView.Printing;
using Infragistics.Win.UltraWinSchedule;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, None, Solid }
}

namespace Infragistics.Win.Printing
{
    public class UltraPrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
    {
        /// <summary>
        /// Only stored: the stub dialog keeps the print button that PrintPreviewDialog shows,
        /// unlike the real dialog, which hides it when this is false.
        /// </summary>
        public bool PrintDialogButtonVisible { get; set; }
    }
}

namespace Infragistics.Win.UltraWinGanttView
{
    public enum AutoSizeTimelineColumns { None, OnlyIfNecessary }
    public enum DisplayAreas { Both, Grid, Timeline }
    public enum TimelineTaskPositioning { Default, FixHeight }

    public class UltraGanttView : System.Windows.Forms.Control
    {
        public UltraCalendarInfo CalendarInfo { get; set; }
        public Project Project { get; set; }
        public DisplayAreas DisplayAreas { get; set; }
        public GridSettings GridSettings { get; } = new GridSettings();
        public TimelineSettings TimelineSettings { get; } = new TimelineSettings();
        /// <summary>
        /// Never raised here, since the stub view draws no timeline; the real view raises it for
        /// each timeline column header.
        /// </summary>
        public event ColumnHeaderInitializingHandler TimelineColumnHeaderInitializing;
    }

    public class GridSettings
    {
        public TaskColumnSettingsCollection ColumnSettings { get; } = new TaskColumnSettingsCollection();
    }

    /// <summary>Column settings by column key; a missing key gets new settings on first use.</summary>
    public class TaskColumnSettingsCollection : Dictionary<string, TaskColumnSettings>
    {
        public new TaskColumnSettings this[string key]
        {
            get { if (!TryGetValue(key, out var s)) Add(key, s = new TaskColumnSettings()); return s; }
        }
        public TaskColumnSettings this[TaskField field] => this[field.ToString()];
    }

    public class TaskColumnSettings
    {
        public DefaultableBoolean Visible { get; set; }
        public int VisiblePosition { get; set; }
        public string Format { get; set; }
        public string Text { get; set; }
    }

    public class TimelineSettings
    {
        public DateInterval PrimaryInterval { get; set; }
        public List<DateInterval> AdditionalIntervals { get; } = new List<DateInterval>();
        public bool AutoAddAdditionalInterval { get; set; }
        public int ColumnWidth { get; set; }
        public TimelineTaskPositioning TaskPositioning { get; set; }
        public BarSettings BarSettingsMilestone { get; } = new BarSettings();
    }

    public class BarSettings
    {
        public string BarTextDateTimeFormat { get; set; }
    }

    public class PageSection
    {
        public int Height { get; set; }
        public string TextCenter { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    public class UltraGanttViewPrintDocument : PrintDocument
    {
        public UltraGanttView GanttView { get; set; }
        public AutoSizeTimelineColumns AutoSizeTimelineColumns { get; set; }
        public PageSection Page { get; } = new PageSection();
        public PageSection Header { get; } = new PageSection();
        public PageSection Footer { get; } = new PageSection();
        /// <summary>
        /// Never raised in this stub, so handlers that set up the printed view never run; the real
        /// document raises it when printing begins.
        /// </summary>
        public event InitializeGanttViewEventHandler InitializeGanttView;
    }
}

namespace Infragistics.Win.UltraWinGanttView.Printing
{
    public delegate void InitializeGanttViewEventHandler(object sender, InitializeGanttViewEventArgs e);

    public class InitializeGanttViewEventArgs : EventArgs
    {
        public InitializeGanttViewEventArgs(UltraGanttView control) { Control = control; }
        public UltraGanttView Control { get; }
    }
}

namespace Infragistics.Win.UltraWinSchedule
{
    public enum DateIntervalUnits { Day, Days, Week, Weeks, Month, Months, Year, Years }
    public enum TaskConstraint { AsSoonAsPossible, MustStartOn, StartNoEarlierThan, StartNoLaterThan }
    public enum TaskDependencyType { FinishToStart, FinishToFinish, StartToFinish, StartToStart }
    public enum TaskField { Name, Duration, StartDateTime, EndDateTime, Milestone, PercentComplete }
    public enum TimescaleIntervalFormatType { Day_DayOfWeek_Abbrev, HourDayDate_M_d }

    public delegate void ColumnHeaderInitializingHandler(object sender, ColumnHeaderInitializingEventArgs e);

    public class DateInterval
    {
        public int Interval { get; set; } = 1;
        public DateIntervalUnits IntervalUnits { get; set; } = DateIntervalUnits.Days;
        public string HeaderTextFormat { get; set; }
    }

    public class DateTimeRange
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
    }

    public class ColumnHeaderInitializingEventArgs : EventArgs
    {
        public object DateTimeInterval { get; set; }
        public DateTimeRange DateTimeRange { get; set; }
        public string Text { get; set; }
    }

    public class TaskConstraintViolationEventArgs : EventArgs
    {
        public bool PromptUser { get; set; }
    }

    public class UltraCalendarInfo
    {
        public ProjectsCollection Projects { get; } = new ProjectsCollection();
        public TasksCollection Tasks { get; } = new TasksCollection();
        public Collection<TaskColumn> CustomTaskColumns { get; } = new Collection<TaskColumn>();
        /// <summary>
        /// Never raised here, since the stub does no scheduling.
        /// </summary>
        public event EventHandler<TaskConstraintViolationEventArgs> TaskConstraintViolation;
    }

    /// <summary>Projects[0] is the unassigned project; Add appends after it.</summary>
    public class ProjectsCollection : Collection<Project>
    {
        public ProjectsCollection() { Add(new Project { Key = "<Unassigned>" }); }
        public Project Add(string name, DateTime startDate)
        {
            var project = new Project { Name = name, StartDate = startDate };
            Add(project);
            return project;
        }
    }

    public class Project
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>The tasks whose Project is this project.</summary>
        public List<Task> Tasks { get; } = new List<Task>();
    }

    public class TaskColumn
    {
        public TaskColumn(string key) { Key = key; }
        public string Key { get; }
        public Type DataType { get; set; }
    }

    public class TasksCollection : Collection<Task> { }

    public class TaskDependency
    {
        public Task Predecessor { get; set; }
        public TaskDependencyType DependencyType { get; set; }
    }

    public class TaskDependenciesCollection : Collection<TaskDependency>
    {
        public void Add(Task task, TaskDependencyType type) => Add(new TaskDependency { Predecessor = task, DependencyType = type });
    }

    public class Task
    {
        private Project _project;

        public string Name { get; set; }
        public bool Expanded { get; set; }
        public bool Milestone { get; set; }
        public TaskConstraint Constraint { get; set; }
        public DateTime? ConstraintDateTime { get; set; }
        public TimeSpan Duration { get; set; }
        public TasksCollection Tasks { get; } = new TasksCollection();
        public TaskDependenciesCollection Dependencies { get; } = new TaskDependenciesCollection();
        /// <summary>
        /// Nothing is scheduled here, because Constraint, Dependencies and subtasks are never read.
        /// A task with a FinishToStart predecessor that ends later still starts at its
        /// ConstraintDateTime or at the project start, and a parent task does not span its subtasks
        /// as it would in the real schedule.
        /// </summary>
        public DateTime StartDateTime => ConstraintDateTime ?? _project?.StartDate ?? DateTime.MinValue;
        public DateTime EndDateTime => StartDateTime + Duration;

        public Project Project
        {
            get => _project;
            set { _project?.Tasks.Remove(this); _project = value; value?.Tasks.Add(this); }
        }

        /// <summary>Cell text for a custom print column; not kept (the stand-in prints nothing).</summary>
        public void SetCustomProperty(object key, object value) { }
    }
}
