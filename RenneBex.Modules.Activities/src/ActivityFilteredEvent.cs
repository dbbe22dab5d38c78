/*
 * Prism event types for activity filtering and bar visibility, each defined only by its payload
 * type. The payloads include an Infragistics ProjectTableGrid, nested column-filter dictionaries,
 * maps from int to ProjectTask, string lists, a bool and key/value filter pairs. Publishers and
 * subscribers must agree on these shapes, because no other contract is declared.
 */
using Infragistics.Controls.Schedules.Primitives;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
  public class ActivityFilteredEvent : Prism.Events.PubSubEvent<ProjectTableGrid> { }

  public class GetActivityGridForFilterEvent : Prism.Events.PubSubEvent<Dictionary<string, Dictionary<string, List<string>>>> { }

  public class SetActivityBarVisibility : Prism.Events.PubSubEvent<Dictionary<int, Infragistics.Controls.Schedules.ProjectTask>> { }

  public class ResetActivityBarVisibilityEvent : Prism.Events.PubSubEvent<string> { }

  public class SetBarVisibility : Prism.Events.PubSubEvent<List<string>>
  {

  }

  public class SetGanttVisibility : Prism.Events.PubSubEvent<bool> { }

  public class SetFilterParametres : Prism.Events.PubSubEvent<KeyValuePair<string, List<string>>>
  { }

  public class ClearFilter : Prism.Events.PubSubEvent<string>
  { }

  public class ClearColumnFilter : Prism.Events.PubSubEvent<Dictionary<string, Dictionary<string, List<string>>>> { }
}
