/*
 * Prism pub/sub event type whose payload is a single int value.
 */
namespace RenneBex.Modules.Activities
{
    public class OutlineEvent : Prism.Events.PubSubEvent<int>
    {
    }
}
