/*
 * Prism event type whose payload maps Infragistics TimescaleUnit values to integers.
 */
using System.Collections.Generic;
using Infragistics.Controls.Schedules;

namespace RenneBex.Modules.Activities
{
  public class TimeScaleTimeUnitTypeEvent : Prism.Events.PubSubEvent<Dictionary<TimescaleUnit, int>>
    {
    }
}
