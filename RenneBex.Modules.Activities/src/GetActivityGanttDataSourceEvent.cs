/*
 * Prism pub/sub event type whose payload is an infrastructure NavigationItem.
 */
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Activities
{
  public class GetActivityGanttDataSourceEvent : Prism.Events.PubSubEvent<NavigationItem>
  {
  }
}
