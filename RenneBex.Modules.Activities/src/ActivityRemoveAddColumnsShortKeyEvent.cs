/*
 * Prism pub/sub event type whose payload is a single string.
 */
namespace RenneBex.Modules.Activities
{
    public class ActivityRemoveAddColumnsShortKeyEvent : Prism.Events.PubSubEvent<string>
    {
    }
}
