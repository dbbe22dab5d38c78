// Stand-in for the Infragistics WPF XamGantt control surface the program uses beyond the vendored
// Gantt data core (InfragisticsWPF4.v15.2, stubs/Infragistics/Core): XamGantt's view members, ProjectTable/ProjectColumn,
// the timescale bands, GanttGridRow, GanttCommand and Primitives.ProjectTableGrid. Compile-only UI on the
// plain WPF bases; what the code sets and reads back (Project, ActiveRow, ViewSettings, tables, columns,
// bands, sort descriptions) is held, nothing is laid out or drawn and commands do nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Grids;

namespace Infragistics.Collections
{
    /// <summary>The observable collection the tables hold their columns in.</summary>
    public class KeyedObservableCollection<TItem, TKey> : ObservableCollection<TItem> { }
}

namespace Infragistics.Controls.Schedules
{
    public partial class XamGantt
    {
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register(
            "Project", typeof(Project), typeof(XamGantt), new PropertyMetadata(null));

        public Project Project { get => (Project)GetValue(ProjectProperty); set => SetValue(ProjectProperty, value); }

        /// <summary>The project's top-level tasks.</summary>
        public IList<ProjectTask> Tasks => Project?.RootTask?.Tasks;

        public GanttGridRow? ActiveRow { get; set; }
        public ProjectViewSettings ViewSettings { get; set; }
        public ProjectView View { get; } = new ProjectView();
        public GridLength ChartWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        /// <summary>The timescale of ViewSettings, else a default one with a major and a minor band.</summary>
        public Timescale TimescaleResolved => ViewSettings?.Timescale ?? (_defaultTimescale ?? (_defaultTimescale = new Timescale { Bands = { new TimescaleBand(), new TimescaleBand() } }));
        private Timescale _defaultTimescale;

        public event EventHandler ActiveCellChanged;
    }

    public partial class ProjectControlBase
    {
        public ProjectViewProvider ViewProvider { get; } = new ProjectViewProvider();
    }

    /// <summary>The tables of the control's view; it starts with one (the default) table.</summary>
    public class ProjectViewProvider
    {
        public ObservableCollection<ProjectTable> Tables { get; } = new ObservableCollection<ProjectTable> { new ProjectTable() };
    }

    public class ProjectTable
    {
        public KeyedObservableCollection<ProjectColumn, string> Columns { get; } = new KeyedObservableCollection<ProjectColumn, string>();
    }

    public class ProjectColumn
    {
        public string Key { get; set; }
        public string HeaderText { get; set; }
        public bool IsTreeColumn { get; set; }
    }

    public class ProjectView
    {
        public ProjectColumnSortDescriptionCollection SortedColumns { get; } = new ProjectColumnSortDescriptionCollection();
    }

    public class ProjectColumnSortDescriptionCollection : ObservableCollection<ProjectColumnSortDescription> { }

    public class ProjectColumnSortDescription
    {
        public string ColumnKey { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class ProjectViewSettings
    {
        public Timescale Timescale { get; set; }
    }

    public class Timescale
    {
        public TimescaleBandCollection Bands { get; } = new TimescaleBandCollection();
    }

    public class TimescaleBandCollection : ObservableCollection<TimescaleBand> { }

    public class TimescaleBand
    {
        public TimescaleUnit Unit { get; set; }
        public string DisplayFormat { get; set; }
        public string ToolTipFormat { get; set; }
    }

    public struct GanttGridRow
    {
        public GanttGridRow(ProjectTask task) { Task = task; }
        public ProjectTask Task { get; }
    }

    public class GanttCommandSource
    {
        public object Target { get; set; }
    }

    /// <summary>A Gantt command for the control in CommandSource.Target; executing it does nothing here (display only).</summary>
    public class GanttCommand
    {
        public GanttCommand(GanttCommandId commandId) { CommandId = commandId; }
        public GanttCommandId CommandId { get; }
        public GanttCommandSource CommandSource { get; set; }
        public void Execute(object parameter) { }
    }
}

namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>The grid part of the Gantt control (a XamGrid of the task rows).</summary>
    public class ProjectTableGrid : XamGrid { }

    public class ProjectTableGridRowsPanel : Panel { }
}
