/*
 * Two Prism event types: a string event, which the view model publishes with "UDFUpdateNote", and
 * a UDFUpdateNoteModel event.
 */
namespace RenneBex.Modules.Activities
{
  public class ActivityUDFEvent : Prism.Events.PubSubEvent<string>
  {
  }

  public class ActivityUDFMappingEvent : Prism.Events.PubSubEvent<RenneBex.Infrastructure.Setting.UDFUpdateNoteModel>
  {
  }
}
