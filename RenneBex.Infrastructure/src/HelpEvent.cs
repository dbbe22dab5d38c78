/*
 * Five Prism event types: two carry a PrintManager payload and three carry a string, and each
 * class is a separate channel in the event aggregator.
 */
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class ProjectGetGanttTableStateEvent : PubSubEvent<PrintManager>
    {
    }
    public class ActivityGetGanttTableStateEvent : PubSubEvent<PrintManager>
    {
    }
    public class GetFilterMenuItems : PubSubEvent<string>
    {
    }
    public class GetProjectFilterMenuItems : PubSubEvent<string>
    {
    }
    /// <summary>
    /// ImportExcel publishes this with the full path of each selected file that could be opened
    /// exclusively.
    /// </summary>
    public class ImportExcelProjectEvent : PubSubEvent<string>
    {
    }
}
