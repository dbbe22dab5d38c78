/*
 * Prism event types for group-by settings, each defined only by its payload. The payloads are
 * lists of GroupByColumnModel, an Infragistics XamGrid, lists of
 * GroupBySettingViewModel.GroupByData, or plain strings. GroupByEvent and GroupByApplyEvent share
 * one payload type, and several events carry only a string, so subscribers tell them apart by
 * event type alone.
 */
using Infragistics.Controls.Grids;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Views;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
  /// <summary>
  /// For gropping
  /// </summary>
  public class GroupByEvent : Prism.Events.PubSubEvent<List<GroupByColumnModel>>
  {
  }

  public class SetGroupByDataToGanttEvent : Prism.Events.PubSubEvent<XamGrid>
  {
  }

  public class GroupByDeleteEvent : Prism.Events.PubSubEvent<List<GroupBySettingViewModel.GroupByData>>
  {
  }

  public class GroupByApplyEvent : Prism.Events.PubSubEvent<List<GroupByColumnModel>>
  {
  }

  public class GroupByWBSEvent : Prism.Events.PubSubEvent<string>
  {
  }

  public class DefaultWBSGanttEvent : Prism.Events.PubSubEvent<string>
  {
  }
    
    public class GroupByGridRecordEvent : Prism.Events.PubSubEvent<string>
  {
  }

  public class GroupByDefaultEvent : Prism.Events.PubSubEvent<string>
  {
  }

  public class DeleteGroupByRecordEvent : Prism.Events.PubSubEvent<string>
  {
  }

}
