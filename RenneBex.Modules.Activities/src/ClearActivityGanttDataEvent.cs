/*
 * Prism pub/sub event type whose payload is a single bool value.
 */
namespace RenneBex.Modules.Activities
{
    public class ClearActivityGanttDataEvent : Prism.Events.PubSubEvent<bool>
    {
    }
}
