/*
 * Prism event type published by the view model with "WBS", "RELATIONSHIPS" or "RESOURCES".
 */
namespace RenneBex.Modules.Activities
{
    public class ActivityTabSelectedEvent : Prism.Events.PubSubEvent<string>
    {
    }
}
