/*
 * Prism event type whose payload is a single string; code gets it by type through
 * IEventAggregator.GetEvent.
 */
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class GanttFilterSettingEvent : PubSubEvent<string>
    {
    }
}
