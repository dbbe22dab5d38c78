// Stand-in for the Infragistics helper types InfragisticsWPF4.v15.2 calls: ProjectUtilities, GetSetDatePropertyHelper,
// ScheduleUtilities, CoreUtilities, DeferredOperation, WeakSet<T>, ListParser, DataErrorInfo,
// CancellableEventArgs, SRDescriptionAttribute, DateRange/ItemPosition, and the namespaces the
// vendored files name in `using` lines. Written from the calls in InfragisticsWPF4.v15.2.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Infragistics.Controls.Schedules;

namespace Infragistics
{
    public static class CoreUtilities
    {
        public static void ValidateNotNull(object value, string name = null)
        {
            if (value == null)
                throw new ArgumentNullException(name ?? "value");
        }

        public static void Swap<T>(ref T x, ref T y)
        {
            T t = x;
            x = y;
            y = t;
        }
    }

    /// <summary>Runs an action later on the current synchronization context (the UI thread), or at once where there is none.</summary>
    public class DeferredOperation
    {
        private readonly Action _action;
        private bool _isPending;

        public DeferredOperation(Action action)
        {
            _action = action;
        }

        public void StartAsyncOperation()
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null)
            {
                _action();
            }
            else if (!_isPending)
            {
                _isPending = true;
                context.Post(state => { if (_isPending) { _isPending = false; _action(); } }, null);
            }
        }

        public void CancelPendingOperation()
        {
            _isPending = false;
        }
    }

    public class ListParser
    {
        private readonly char _separator;

        private ListParser(char separator)
        {
            _separator = separator;
        }

        public static ListParser CreateDefault(char separator)
        {
            return new ListParser(separator);
        }

        public int GetNextSeparator(string text, int startIndex)
        {
            return text.IndexOf(_separator, startIndex);
        }
    }

    public enum ErrorSeverity
    {
        Low,
    }

    public class DataErrorInfo
    {
        public DataErrorInfo(string message)
        {
            this.Message = message;
        }

        public string Message { get; private set; }

        public object Context { get; set; }

        public ErrorSeverity Severity { get; set; }
    }

    public class CancellableEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Names the resource key of an enum value's description.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        public SRDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
        }
    }

    public struct DateRange
    {
    }
}

namespace Infragistics.Collections
{
    /// <summary>A set of objects that does not keep its members alive; enumerates the living ones in the order added.</summary>
    public class WeakSet<T> : IEnumerable<T> where T : class
    {
        private static readonly object Member = new object();
        private readonly ConditionalWeakTable<T, object> _members = new ConditionalWeakTable<T, object>();
        private readonly List<WeakReference<T>> _order = new List<WeakReference<T>>();

        public bool Add(T item)
        {
            object found;
            if (_members.TryGetValue(item, out found))
                return false;

            _members.Add(item, Member);
            _order.Add(new WeakReference<T>(item));
            return true;
        }

        public void Clear()
        {
            foreach (T item in this.ToArray())
                _members.Remove(item);
            _order.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (WeakReference<T> reference in _order.ToArray())
            {
                T item;
                if (reference.TryGetTarget(out item))
                    yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace Infragistics.Controls.Primitives
{
    public struct ItemPosition
    {
    }
}

namespace Infragistics.Controls.Schedules
{
    /// <summary>Reads and writes one date property of a task in a given time zone (the stand-in keeps dates as they are).</summary>
    internal class GetSetDatePropertyHelper<T>
    {
        private readonly Func<T, DateTime?> _getter;
        private readonly Action<T, DateTime?> _setter;

        internal GetSetDatePropertyHelper(Func<T, DateTime?> getter, Action<T, DateTime?> setter, bool hasInternalSetter)
        {
            _getter = getter;
            _setter = setter;
        }

        internal DateTime? GetUtcAsLocal(T item, TimeZoneToken token)
        {
            return _getter(item);
        }

        internal void SetLocalAsUtc(T item, TimeZoneToken token, DateTime? value, bool isSetInternally)
        {
            _setter(item, value);
        }
    }

    internal static class ProjectUtilities
    {
        internal sealed class EmptyDisposable : IDisposable
        {
            internal static readonly EmptyDisposable Instance = new EmptyDisposable();

            public void Dispose()
            {
            }
        }

        /// <summary>One helper per value of the enum, for the date property of T with the enum value's name.</summary>
        internal static GetSetDatePropertyHelper<T>[] CreateGetSetDatePropertyHelper<T, TEnum>()
        {
            TEnum[] values = ScheduleUtilities.GetEnumValues<TEnum>();
            var helpers = new GetSetDatePropertyHelper<T>[values.Max(v => Convert.ToInt32(v)) + 1];
            foreach (TEnum value in values)
            {
                PropertyInfo property = typeof(T).GetProperty(value.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                helpers[Convert.ToInt32(value)] = new GetSetDatePropertyHelper<T>(
                    item => (DateTime?)property.GetValue(item, null),
                    (item, date) => property.SetValue(item, date, null),
                    property.GetSetMethod() == null);
            }

            return helpers;
        }

        /// <summary>The given percentage of a time span, e.g. 25 of 8h is 2h.</summary>
        internal static TimeSpan GetPercentageOfTime(TimeSpan time, decimal percentage)
        {
            return TimeSpan.FromTicks((long)(time.Ticks * percentage / 100));
        }

        internal static bool IsEditingAllowed(ProjectTask task, ProjectTaskProperty property)
        {
            return task.Project == null || !task.Project.IsReadOnly;
        }

        internal static bool IsFeatureSupported(ProjectTask task, ProjectFeature feature)
        {
            return true;
        }

        /// <summary>Links changed while a project loads are verified when the load ends.</summary>
        internal static void SetVerifyLinksAfterInitialization(Project project)
        {
            if (project != null && project.IsInitializingData)
                project.VerifyLinksAfterInitialization = true;
        }

        /// <summary>The elapsed form of a duration format (each elapsed format is one above its working form).</summary>
        internal static ProjectDurationFormat ToElapsed(ProjectDurationFormat format)
        {
            return (int)format % 2 == 1 ? format + 1 : format;
        }
    }

    internal static class ScheduleUtilities
    {
        internal static T[] GetEnumValues<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }

        /// <summary>Points member at newValue, moving the listener from the old object to the new one.</summary>
        internal static void ManageListenerHelper<T>(ref T member, T newValue, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference) where T : class
        {
            var old = member as ISupportPropertyChangeNotifications;
            if (old != null)
                old.RemoveListener(listener);

            member = newValue;
            var added = newValue as ISupportPropertyChangeNotifications;
            if (added != null)
                added.AddListener(listener, useWeakReference);
        }
    }
}

// Namespaces that the vendored files name in `using` lines; the rest of the control suite fills them.
namespace Infragistics.Shared { }
namespace Infragistics.Calculations.Engine.Date { }
namespace Infragistics.Collections.Serialization { }
namespace Infragistics.Controls.Scheduling.Serialization { }
namespace Infragistics.Controls.Schedules.Automation { }
