/*
 * Prism pub/sub event type whose payload is a string-to-string dictionary.
 */
using System.Collections.Generic;
using Prism.Events;

namespace RenneBex.Modules.Activities
{
    public class GanttChartColumnVisibilityEvent : PubSubEvent<Dictionary<string , string>>
    {
    }
}
