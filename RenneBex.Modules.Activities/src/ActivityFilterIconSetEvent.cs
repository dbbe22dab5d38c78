/*
 * Two Prism event types: one with a string payload, and SetFilterFlag with a bool payload.
 */
namespace RenneBex.Modules.Activities
{
    public class ActivityFilterIconSetEvent : Prism.Events.PubSubEvent<string>
    {
    }

    public class SetFilterFlag : Prism.Events.PubSubEvent<bool>
    {

    }
}
