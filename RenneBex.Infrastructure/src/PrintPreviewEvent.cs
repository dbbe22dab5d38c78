/*
 * Prism events carrying an Infragistics XamReportPreview as their payload, one per event type.
 */
using Infragistics.Windows.Reporting;
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class ProjectPrintPreviewGanttEvent : PubSubEvent<XamReportPreview>
    {
    }
    public class ActivitiesPrintPreviewGanttEvent : PubSubEvent<XamReportPreview>
    {
    }
}
