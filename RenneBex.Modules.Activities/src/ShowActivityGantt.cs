/*
 * Prism pub/sub event type carrying a TimeLineDates start and finish pair.
 */
namespace RenneBex.Modules.Activities
{
    public class ShowActivityGantt : Prism.Events.PubSubEvent<TimeLineDates>
    {
    }
}
