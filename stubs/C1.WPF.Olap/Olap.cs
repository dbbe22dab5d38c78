// Stands in for ComponentOne OLAP for WPF: C1.WPF.Olap (C1OlapPanel, C1OlapChart, ChartType, ReportOptions,
// ScaleMode, C1OlapReportOptions, Resources) and C1.Olap (C1OlapEngine, C1OlapFieldList, C1OlapField),
// compile-only: nothing is computed or drawn. The panel's view definition is its engine's four field lists as
// XML (read and written back); a new data source clears them; the chart and the report options keep their
// settings (a chart writes its type as XML); the engine's Update/EndUpdate raise the panel's Updated event.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;
using C1.Olap;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.Olap")]

namespace C1.WPF.Olap
{
    public class C1OlapPanel : Control
    {
        public C1OlapPanel() { OlapEngine.Updated += () => Updated?.Invoke(this, EventArgs.Empty); }
        public C1OlapEngine OlapEngine { get; } = new C1OlapEngine();
        /// <summary>The pivot layout as XML text: the engine's row, column, value and filter fields.</summary>
        public string ViewDefinition
        {
            get
            {
                return new XElement("C1OlapView", Lists().Select(list => new XElement(list.Item1,
                    list.Item2.Select(field => new XElement("Field", new XAttribute("Name", field.Name)))))).ToString();
            }
            set
            {
                XElement view = XElement.Parse(value);
                foreach (var list in Lists())
                {
                    list.Item2.Clear();
                    XElement saved = view.Descendants(list.Item1).FirstOrDefault();
                    if (saved != null)
                        list.Item2.Add(saved.Elements("Field").Select(field => (string)field.Attribute("Name")).ToArray());
                }
            }
        }

        private Tuple<string, C1OlapFieldList>[] Lists()
        {
            return new[] { Tuple.Create("RowFields", OlapEngine.RowFields), Tuple.Create("ColumnFields", OlapEngine.ColumnFields),
                Tuple.Create("ValueFields", OlapEngine.ValueFields), Tuple.Create("FilterFields", OlapEngine.FilterFields) };
        }

        public event EventHandler Updated;
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(object), typeof(C1OlapPanel), new PropertyMetadata((panel, e) =>
            {
                foreach (var list in ((C1OlapPanel)panel).Lists()) list.Item2.Clear();
            }));
        /// <summary>The rows the pivot is built from (bound in XAML); a new source clears the fields.</summary>
        public object DataSource { get { return GetValue(DataSourceProperty); } set { SetValue(DataSourceProperty, value); } }
    }

    public class C1OlapChart : Control
    {
        public ChartType ChartType { get; set; }
        public object DataSource { get; set; }
        public string ChartTitle { get; set; }
        /// <summary>Writes the chart's settings to the file as one C1OlapChart element with its ChartType.</summary>
        public void WriteXml(string fileName)
        {
            File.WriteAllText(fileName, new XElement("C1OlapChart", new XAttribute("ChartType", ChartType)).ToString());
        }
    }

    public enum ChartType { Bar, Column, Area, Line, Scatter, Pie }

    public enum ScaleMode { PageWidth, SinglePage }

    public class ReportOptions
    {
        public bool IncludeGrid { get; set; }
        public bool IncludeChart { get; set; }
        public bool IncludeRawData { get; set; }
        public Thickness Margin { get; set; }
        public ScaleMode ChartScale { get; set; }
        public ScaleMode GridScale { get; set; }
        public ScaleMode RawDataScale { get; set; }
        public bool ShowFooterSeparator { get; set; }
        public bool ShowHeaderSeparator { get; set; }
        public string HeaderCenter { get; set; }
        public string HeaderRight { get; set; }
        public string FooterRight { get; set; }
    }

    /// <summary>The page options editor shown for a ReportOptions; it keeps what is set.</summary>
    public class C1OlapReportOptions : Control
    {
        public C1OlapReportOptions(ReportOptions options) { }
        public bool IncludeGrid { get; set; }
        public bool IncludeRaw { get; set; }
        public bool IncludeChart { get; set; }
    }
}

namespace C1.WPF.Olap.Resources
{
    public static class Resources
    {
        public static string DocumentOptions { get { return "Document Options"; } }
    }
}

namespace C1.Olap
{
    public class C1OlapEngine
    {
        internal event Action Updated;
        public C1OlapFieldList RowFields { get; } = new C1OlapFieldList();
        public C1OlapFieldList ColumnFields { get; } = new C1OlapFieldList();
        public C1OlapFieldList ValueFields { get; } = new C1OlapFieldList();
        public C1OlapFieldList FilterFields { get; } = new C1OlapFieldList();
        public void BeginUpdate() { }
        public void EndUpdate() { Update(); }
        public void Update() { Updated?.Invoke(); }
    }

    public class C1OlapField
    {
        internal C1OlapField(string name) { Name = name; }
        public string Name { get; }
    }

    public class C1OlapFieldList : Collection<C1OlapField>
    {
        public void Add(params string[] fieldNames)
        {
            foreach (string name in fieldNames) Add(new C1OlapField(name));
        }
    }
}
