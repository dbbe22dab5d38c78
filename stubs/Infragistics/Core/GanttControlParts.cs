// Stand-in for the parts of the Infragistics Gantt/schedule controls that the vendored InfragisticsWPF4.v15.2 files
// themselves need in order to compile (compile-only UI, nothing here runs headless): the rest of
// ScheduleControlBase and XamGantt.BindingCache, ProjectControlBase, ExpandableColumnInfoProvider and
// the interfaces they implement. The control surface the program uses comes with the control-suite
// stand-in.
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Controls.Primitives;

namespace Infragistics
{
    public interface ICommandTarget
    {
    }
}

namespace Infragistics.Controls.Primitives
{
    public interface IScheduleControl
    {
    }

    public interface ISelectedActivityCollectionOwner
    {
    }

    public interface IResizerBarHost
    {
    }

    public interface IScrollInfoProvider
    {
        ScrollInfo ScrollInfo { get; }
    }

    public class ScrollInfo
    {
    }

    public class ElementLayerPanel<TControl> : Panel where TControl : class
    {
    }
}

namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>Indent and expansion of a tree column row, worked out from the row's data item.</summary>
    public abstract class ExpandableColumnInfoProvider : PropertyChangeNotifierExtended
    {
        private object _dataItem;

        public object DataItem
        {
            get { return _dataItem; }
            set
            {
                object old = _dataItem;
                _dataItem = value;
                this.OnDataItemChanged(old, value);
                this.DirtyState();
            }
        }

        protected internal abstract int GetIndentLevel();

        protected internal abstract bool IsExpanded { get; set; }

        protected internal abstract bool IsExpansionIndicatorVisible { get; }

        protected virtual void OnDataItemChanged(object oldValue, object newValue)
        {
        }

        /// <summary>Tells the row that indent and expansion must be read again.</summary>
        protected void DirtyState()
        {
            this.OnPropertyChanged(string.Empty);
        }
    }
}

namespace Infragistics.Controls.Schedules
{
    public abstract partial class ProjectControlBase : Control
    {
    }

    public abstract partial class ScheduleControlBase
    {
        internal ScrollInfo CalendarGroupMergedScrollInfo { get { return null; } }

        private partial class CalendarGroupResizerHost
        {
            private ScheduleControlBase _control;
        }
    }

    public partial class XamGantt
    {
        private partial class BindingCache
        {
            private XamGantt _gantt;
            internal Binding DaysPerMonthBinding, MinutesPerDayBinding, MinutesPerWeekBinding, DurationFormatBinding,
                DurationStringFormatBinding, ManualValueTextBlockStyleBinding, LocalTimeZoneTokenBinding, DefaultStartTimeBinding,
                DefaultFinishTimeBinding;
        }
    }
}
