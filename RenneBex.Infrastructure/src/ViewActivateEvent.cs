/*
 * Prism PubSubEvent whose payload is a single string, delivered through the event aggregator.
 */
using Prism.Events;

namespace RenneBex.Infrastructure
{
    public class ViewActivateEvent : PubSubEvent<string>
    {
    }
}
