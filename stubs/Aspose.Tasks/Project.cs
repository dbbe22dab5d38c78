// Stands in for Aspose.Tasks' Project and License: a Project is read from an MS Project XML file (the
// XML format MS Project saves: Project/Calendars, Tasks, Resources, Assignments, ExtendedAttributes).
// A binary .mpp file is refused with a NotSupportedException. License.SetLicense does nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Aspose.Tasks
{
    /// <summary>Does nothing and grants nothing: this reader has no licensed or unlicensed mode.</summary>
    public class License
    {
        /// <summary>
        /// The name is ignored and nothing is checked, whereas Aspose.Tasks' SetLicense loads the
        /// named license and throws when it cannot find it.
        /// </summary>
        public void SetLicense(string licenseName) { }
    }

    public class Project
    {
        internal readonly double MinutesPerDay, MinutesPerWeek, DaysPerMonth;
        private readonly Dictionary<int, Calendar> calendars = new Dictionary<int, Calendar>();

        /// <summary>The project summary task (UID 0); the top-level tasks are its Children.</summary>
        public Task RootTask { get; }
        public ResourceCollection Resources { get; } = new ResourceCollection();
        public TaskLinkCollection TaskLinks { get; } = new TaskLinkCollection();

        public Project(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            // Aspose.Tasks opens binary .mpp files, but this stub reads only MS Project XML, so a
            // file starting with these four bytes is turned away before any XML parsing is tried.
            if (data.Length >= 4 && data[0] == 0xD0 && data[1] == 0xCF && data[2] == 0x11 && data[3] == 0xE0)
                throw new NotSupportedException("'" + fileName + "' is a binary MS Project (.mpp) file; only MS Project XML files can be read. Save the plan as XML in MS Project and open that file.");
            XElement root;
            try { root = XDocument.Load(new MemoryStream(data)).Root; }
            catch (XmlException e) { throw new NotSupportedException("'" + fileName + "' is not an MS Project XML file.", e); }
            if (root.Name.LocalName != "Project")
                throw new NotSupportedException("'" + fileName + "' is not an MS Project XML file (root element is not Project).");

            MinutesPerDay = root.Dbl("MinutesPerDay", 480);
            MinutesPerWeek = root.Dbl("MinutesPerWeek", 2400);
            DaysPerMonth = root.Dbl("DaysPerMonth", 20);

            var baseUids = new Dictionary<Calendar, int>();
            foreach (XElement c in root.List("Calendars", "Calendar"))
            {
                var cal = new Calendar(c.Str("Name"));
                calendars[c.Int("UID")] = cal;
                baseUids[cal] = c.Int("BaseCalendarUID", -1);
            }
            foreach (var pair in baseUids)
                pair.Key.BaseCalendar = Calendar(pair.Value);

            // Tasks come in ID order; OutlineLevel gives the tree. Blank rows (IsNull) are skipped.
            var tasks = new Dictionary<int, Task>();
            var order = new List<Task>();
            var stack = new Stack<Task>();
            foreach (XElement t in root.List("Tasks", "Task"))
            {
                if (t.Str("IsNull") == "1") continue;
                var task = new Task(this, t);
                tasks[task.Get(Tsk.Uid)] = task;
                order.Add(task);
                if (RootTask == null && (t.Int("UID") == 0 || t.Int("OutlineLevel", 1) == 0)) { RootTask = task; continue; }
                int level = t.Int("OutlineLevel", 1);
                while (stack.Count > 0 && stack.Peek().Level >= level) stack.Pop();
                task.Level = level;
                task.ParentTask = stack.Count > 0 ? stack.Peek() : null;
                stack.Push(task);
            }
            if (RootTask == null)
            {
                XNamespace ns = root.Name.Namespace;
                RootTask = new Task(this, new XElement(ns + "Task", new XElement(ns + "UID", 0), new XElement(ns + "ID", 0),
                    new XElement(ns + "Name", root.Str("Title") ?? root.Str("Name"))));
            }
            foreach (Task task in order.Where(t => t != RootTask))
            {
                if (task.ParentTask == null) task.ParentTask = RootTask;
                task.ParentTask.Children.Add(task);
                foreach (XElement l in task.X.Elements(task.X.Name.Namespace + "PredecessorLink"))
                {
                    Task pred;
                    if (!tasks.TryGetValue(l.Int("PredecessorUID", -1), out pred)) continue;
                    TaskLinks.Add(new TaskLink(pred, task, (TaskLinkType)l.Int("Type", 1), l.Int("LinkLag")));
                    pred.Successors.Add(task);
                    task.Predecessors.Add(pred);
                }
            }

            var resources = new Dictionary<int, Resource>();
            foreach (XElement r in root.List("Resources", "Resource"))
            {
                var res = new Resource(this, r);
                resources[r.Int("UID")] = res;
                Resources.Add(res);
            }
            foreach (XElement a in root.List("Assignments", "Assignment"))
            {
                Task task;
                Resource res;
                if (!tasks.TryGetValue(a.Int("TaskUID", -1), out task)) continue;
                resources.TryGetValue(a.Int("ResourceUID", -65535), out res);
                task.Assignments.Add(new ResourceAssignment(a.Int("UID"), task, res, a.Dbl("Units", 1)));
            }

            // Custom field definitions (Text1, Date2, Start3, ...) give each task value its name and type.
            var definitions = root.List("ExtendedAttributes", "ExtendedAttribute")
                .GroupBy(d => d.Str("FieldID")).ToDictionary(g => g.Key ?? "", g => new ExtendedAttributeDefinition(g.First().Str("FieldName")));
            foreach (Task task in order)
            {
                foreach (XElement e in task.X.Elements(task.X.Name.Namespace + "ExtendedAttribute"))
                {
                    ExtendedAttributeDefinition def;
                    if (!definitions.TryGetValue(e.Str("FieldID") ?? "", out def)) def = new ExtendedAttributeDefinition(e.Str("FieldID"));
                    task.ExtendedAttributes.Add(new ExtendedAttribute(def, e.Str("Value")));
                }
                foreach (XElement b in task.X.Elements(task.X.Name.Namespace + "Baseline").OrderBy(b => b.Int("Number")))
                    task.Baselines.Add(new TaskBaseline(b.Date("Start"), b.Date("Finish"),
                        b.Dur("Duration", DurationUnit(b.Int("DurationFormat", 7))), b.Dur("Work", 60)));
            }
        }

        internal Calendar Calendar(int uid)
        {
            Calendar c;
            return calendars.TryGetValue(uid, out c) ? c : null;
        }

        /// <summary>Minutes in one unit of an MS Project duration format (7 = days, the default).</summary>
        internal double DurationUnit(int format)
        {
            if (format >= 35) format -= 32; // the "estimated" variants
            switch (format)
            {
                case 3: case 4: return 1;
                case 5: case 6: return 60;
                case 8: return 1440;
                case 9: return MinutesPerWeek;
                case 10: return 10080;
                case 11: return MinutesPerDay * DaysPerMonth;
                case 12: return 43200;
                default: return MinutesPerDay;
            }
        }
    }

    /// <summary>Reads child element values of an MS Project XML element (missing = default).</summary>
    internal static class Xml
    {
        internal static string Str(this XElement e, string name)
        {
            XElement c = e.Element(e.Name.Namespace + name);
            return c == null ? null : c.Value;
        }

        internal static IEnumerable<XElement> List(this XElement e, string list, string item)
        {
            XElement c = e.Element(e.Name.Namespace + list);
            return c == null ? Enumerable.Empty<XElement>() : c.Elements(e.Name.Namespace + item);
        }

        internal static int Int(this XElement e, string name, int missing = 0)
        {
            int v;
            return int.TryParse(e.Str(name), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : missing;
        }

        internal static double Dbl(this XElement e, string name, double missing = 0)
        {
            double v;
            return double.TryParse(e.Str(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : missing;
        }

        internal static decimal Dec(this XElement e, string name)
        {
            decimal v;
            return decimal.TryParse(e.Str(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0m;
        }

        /// <summary>A date as written in the file (no time-zone shift); DateTime.MinValue when absent.</summary>
        internal static DateTime Date(this XElement e, string name)
        {
            DateTime v;
            return DateTime.TryParse(e.Str(name), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out v) ? v : DateTime.MinValue;
        }

        /// <summary>An ISO 8601 duration such as PT16H0M0S, counted in units of unitMinutes.</summary>
        internal static Duration Dur(this XElement e, string name, double unitMinutes)
        {
            string s = e.Str(name);
            TimeSpan t = TimeSpan.Zero;
            if (!string.IsNullOrEmpty(s))
                try { t = XmlConvert.ToTimeSpan(s); } catch (FormatException) { }
            return new Duration(t, unitMinutes);
        }
    }
}
