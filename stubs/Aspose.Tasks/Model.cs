// Stands in for Aspose.Tasks' Task, Resource, TaskLink, ResourceAssignment, TaskBaseline, ExtendedAttribute,
// Calendar, Duration, NullableBool, their collections and enums, and the Tsk/Rsc field keys: the values are
// those of the MS Project XML elements of the same meaning (see Project.cs), for the fields RenneBex reads.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Aspose.Tasks
{
    /// <summary>A typed field of a task (Tsk) or resource (Rsc): Get(key) returns its value.</summary>
    public sealed class Key<TOwner, T>
    {
        internal readonly Func<TOwner, T> Read;
        internal Key(Func<TOwner, T> read) { Read = read; }
    }

    public class Task
    {
        internal readonly XElement X;
        private readonly Project project;
        internal int Level;

        internal Task(Project project, XElement x) { this.project = project; X = x; }

        public T Get<T>(Key<Task, T> key) { return key.Read(this); }
        public Task ParentTask { get; internal set; }
        public TaskCollection Children { get; } = new TaskCollection();
        public TaskCollection Predecessors { get; } = new TaskCollection();
        public TaskCollection Successors { get; } = new TaskCollection();
        public ResourceAssignmentCollection Assignments { get; } = new ResourceAssignmentCollection();
        public TaskBaselineCollection Baselines { get; } = new TaskBaselineCollection();
        public ExtendedAttributeCollection ExtendedAttributes { get; } = new ExtendedAttributeCollection();

        internal Duration Dur(string name) { return X.Dur(name, project.DurationUnit(X.Int("DurationFormat", 7))); }
        internal Calendar Cal() { return project.Calendar(X.Int("CalendarUID", -1)); }
    }

    /// <summary>Task fields. Slack values are the file's (tenths of a minute); costs are in currency units
    /// (the file stores cents); durations count in the task's duration format, work in hours.</summary>
    public static class Tsk
    {
        private static Key<Task, int> I(string n) { return new Key<Task, int>(t => t.X.Int(n)); }
        private static Key<Task, DateTime> D(string n) { return new Key<Task, DateTime>(t => t.X.Date(n)); }
        private static Key<Task, decimal> C(string n) { return new Key<Task, decimal>(t => t.X.Dec(n) / 100m); }
        private static Key<Task, Duration> W(string n) { return new Key<Task, Duration>(t => t.X.Dur(n, 60)); }
        private static Key<Task, Duration> L(string n) { return new Key<Task, Duration>(t => t.Dur(n)); }
        private static Key<Task, NullableBool> B(string n) { return new Key<Task, NullableBool>(t => new NullableBool(t.X.Str(n) == "1")); }

        public static readonly Key<Task, int> Id = I("ID"), Uid = I("UID"), PercentComplete = I("PercentComplete"),
            FreeSlack = I("FreeSlack"), TotalSlack = I("TotalSlack"), FinishSlack = I("FinishSlack");
        public static readonly Key<Task, string> Name = new Key<Task, string>(t => t.X.Str("Name")), WBS = new Key<Task, string>(t => t.X.Str("WBS"));
        public static readonly Key<Task, DateTime> Start = D("Start"), Finish = D("Finish"), ActualStart = D("ActualStart"),
            ActualFinish = D("ActualFinish"), ConstraintDate = D("ConstraintDate"), Created = D("CreateDate"),
            EarlyStart = D("EarlyStart"), EarlyFinish = D("EarlyFinish"), LateStart = D("LateStart"), LateFinish = D("LateFinish");
        public static readonly Key<Task, Duration> Duration = L("Duration"), RemainingDuration = L("RemainingDuration"),
            ActualDuration = L("ActualDuration"), Work = W("Work"), ActualWork = W("ActualWork"), RemainingWork = W("RemainingWork");
        public static readonly Key<Task, decimal> Cost = C("Cost"), ActualCost = C("ActualCost"), RemainingCost = C("RemainingCost");
        public static readonly Key<Task, NullableBool> IsMilestone = B("Milestone"), IsCritical = B("Critical");
        public static readonly Key<Task, TaskType> Type = new Key<Task, TaskType>(t => (TaskType)t.X.Int("Type"));
        public static readonly Key<Task, ConstraintType> ConstraintType = new Key<Task, ConstraintType>(t => (ConstraintType)t.X.Int("ConstraintType"));
        public static readonly Key<Task, Calendar> Calendar = new Key<Task, Calendar>(t => t.Cal());
    }

    public class Resource
    {
        internal readonly XElement X;
        internal readonly Project Project;
        internal Resource(Project project, XElement x) { Project = project; X = x; }
        public T Get<T>(Key<Resource, T> key) { return key.Read(this); }
    }

    /// <summary>Resource fields (rates and units as the file stores them).</summary>
    public static class Rsc
    {
        private static Key<Resource, string> S(string n) { return new Key<Resource, string>(r => r.X.Str(n)); }
        private static Key<Resource, int> I(string n) { return new Key<Resource, int>(r => r.X.Int(n)); }
        private static Key<Resource, decimal> M(string n) { return new Key<Resource, decimal>(r => r.X.Dec(n)); }
        private static Key<Resource, double> U(string n) { return new Key<Resource, double>(r => r.X.Dbl(n)); }

        public static readonly Key<Resource, string> Name = S("Name"), Code = S("Code"), Initials = S("Initials"), Phonetics = S("Phonetics"),
            EMailAddress = S("EmailAddress"), WindowsUserAccount = S("WindowsUserAccount"), MaterialLabel = S("MaterialLabel"),
            AssignmentOwner = S("AssnOwner");
        public static readonly Key<Resource, int> Id = I("ID"), Uid = I("UID");
        public static readonly Key<Resource, decimal> StandardRate = M("StandardRate"), OvertimeRate = M("OvertimeRate");
        public static readonly Key<Resource, double> MaxUnits = U("MaxUnits"), PeakUnits = U("PeakUnits");
        public static readonly Key<Resource, DateTime> Start = new Key<Resource, DateTime>(r => r.X.Date("Start"));
        public static readonly Key<Resource, ResourceType> Type = new Key<Resource, ResourceType>(r => (ResourceType)r.X.Int("Type", 1));
        public static readonly Key<Resource, CostAccrualType> AccrueAt = new Key<Resource, CostAccrualType>(r => (CostAccrualType)r.X.Int("AccrueAt", 3));
        public static readonly Key<Resource, Calendar> Calendar = new Key<Resource, Calendar>(r => r.Project.Calendar(r.X.Int("CalendarUID", -1)));
    }

    public class TaskLink
    {
        internal TaskLink(Task pred, Task succ, TaskLinkType type, int lag) { PredTask = pred; SuccTask = succ; LinkType = type; LinkLag = lag; }
        public Task PredTask { get; }
        public Task SuccTask { get; }
        public TaskLinkType LinkType { get; }
        /// <summary>The lag as the file stores it, in tenths of a minute.</summary>
        public int LinkLag { get; }
    }

    public class ResourceAssignment
    {
        private readonly int uid;
        private readonly Task task;
        private readonly Resource resource;
        private readonly double units;
        internal ResourceAssignment(int uid, Task task, Resource resource, double units) { this.uid = uid; this.task = task; this.resource = resource; this.units = units; }

        /// <summary>"Name: value" parts joined by ';'; the seventh part is "Resource Name: ...".</summary>
        public override string ToString()
        {
            Func<Key<Resource, int>, string> r = k => resource == null ? "" : resource.Get(k).ToString();
            return "Assignment Uid: " + uid + "; Task Uid: " + task.Get(Tsk.Uid) + "; Task Id: " + task.Get(Tsk.Id) + "; Resource Uid: " + r(Rsc.Uid)
                + "; Resource Id: " + r(Rsc.Id) + "; Units: " + units.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + "; Resource Name: " + (resource == null ? "" : resource.Get(Rsc.Name)) + "; Task Name: " + task.Get(Tsk.Name);
        }
    }

    public class TaskBaseline
    {
        internal TaskBaseline(DateTime start, DateTime finish, Duration duration, Duration work) { Start = start; Finish = finish; Duration = duration; Work = work; }
        public DateTime Start { get; }
        public DateTime Finish { get; }
        public Duration Duration { get; }
        public Duration Work { get; }
    }

    public class ExtendedAttributeDefinition
    {
        internal ExtendedAttributeDefinition(string fieldName)
        {
            FieldName = fieldName;
            CustomFieldType type;
            // The field name (Text1, Date2, Start3, Outline Code1, ...) says the type.
            Enum.TryParse((fieldName ?? "").TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Replace(" ", ""), true, out type);
            CfType = type;
        }
        public string FieldName { get; }
        public CustomFieldType CfType { get; }
    }

    public class ExtendedAttribute
    {
        internal ExtendedAttribute(ExtendedAttributeDefinition definition, string value) { AttributeDefinition = definition; Value = value; }
        public ExtendedAttributeDefinition AttributeDefinition { get; }
        public string Value { get; }
    }

    public class Calendar
    {
        internal Calendar(string name) { Name = name; }
        public string Name { get; }
        public Calendar BaseCalendar { get; internal set; }
        public override string ToString() { return Name; }
    }

    /// <summary>A span of (working) time, counted by ToDouble in its unit: the task's duration format, or hours for work.</summary>
    public struct Duration
    {
        private readonly TimeSpan time;
        private readonly double unitMinutes;
        internal Duration(TimeSpan time, double unitMinutes) { this.time = time; this.unitMinutes = unitMinutes; }
        public double ToDouble() { return unitMinutes == 0 ? 0 : time.TotalMinutes / unitMinutes; }
    }

    public struct NullableBool
    {
        private readonly bool value;
        public NullableBool(bool value) { this.value = value; }
        public static explicit operator bool(NullableBool b) { return b.value; }
        public override string ToString() { return value.ToString(); }
    }

    public class TaskCollection : List<Task> { }
    public class ResourceCollection : List<Resource> { }
    public class TaskLinkCollection : List<TaskLink> { }
    public class ResourceAssignmentCollection : List<ResourceAssignment> { }
    public class TaskBaselineCollection : List<TaskBaseline> { }
    public class ExtendedAttributeCollection : List<ExtendedAttribute> { }

    // Values as MS Project XML numbers them.
    public enum TaskType { FixedUnits, FixedDuration, FixedWork }
    public enum ConstraintType { AsSoonAsPossible, AsLateAsPossible, MustStartOn, MustFinishOn, StartNoEarlierThan, StartNoLaterThan, FinishNoEarlierThan, FinishNoLaterThan }
    public enum TaskLinkType { FinishFinish, FinishStart, StartFinish, StartStart }
    public enum ResourceType { Material, Work, Cost }
    public enum CostAccrualType { Start = 1, End, Prorated }
    public enum CustomFieldType { Text, Cost, Date, Duration, Finish, Flag, Number, Start, OutlineCode }
}

// Namespaces the callers import without using anything from them.
namespace Aspose.Tasks.Saving { internal static class Unused { } }
namespace Aspose.Tasks.Consts { internal static class Unused { } }
