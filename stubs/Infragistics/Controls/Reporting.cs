// Stand-in for Infragistics WPF Reporting (Infragistics.Windows.Reporting, xmlns http://infragistics.com/Reporting),
// compile-only: a Report holds its settings and sections; XamReportPreview.GeneratePreview keeps the report but
// renders no pages.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://infragistics.com/Reporting", "Infragistics.Windows.Reporting")]

namespace Infragistics.Windows.Reporting
{
    public enum PageOrientation { Portrait, Landscape }

    public class ReportSettings
    {
        public PageOrientation PageOrientation { get; set; }
        public Thickness Margin { get; set; }
    }

    public abstract class ReportSection { }

    public class EmbeddedVisualReportSection : ReportSection
    {
        public EmbeddedVisualReportSection(Visual sourceVisual) { SourceVisual = sourceVisual; }
        public Visual SourceVisual { get; }
    }

    public class Report
    {
        public ReportSettings ReportSettings { get; } = new ReportSettings();
        public Collection<ReportSection> Sections { get; } = new Collection<ReportSection>();
        public object PageHeader { get; set; }
        public object PageFooter { get; set; }
        public DataTemplate PageHeaderTemplate { get; set; }
        public DataTemplate PageFooterTemplate { get; set; }
    }

    public class XamReportPreview : Control
    {
        public Report Report { get; private set; }
        /// <summary>
        /// Both flags are ignored and no dialog appears, whereas the real preview shows the print
        /// and page setup dialogs when they are true.
        /// </summary>
        public void GeneratePreview(Report report, bool showPrintDialog, bool showPageSetupDialog) { Report = report; }
    }
}
