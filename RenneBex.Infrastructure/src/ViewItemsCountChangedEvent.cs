/*
 * Prism PubSubEvent whose payload is a single int, delivered through the event aggregator.
 */
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class ViewItemsCountChangedEvent : PubSubEvent<int>
    {
    }
}
