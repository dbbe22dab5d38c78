/*
 * Declares Prism PubSubEvent types that modules publish and subscribe to through the event
 * aggregator. Each class only fixes a payload type and contains no logic, so subscribers tell
 * events apart by type alone.
 */
using System.Collections.Generic;
using RenneBex.Infrastructure.Dialogs;
using Prism.Events;

namespace RenneBex.Infrastructure
{
    // ReSharper disable UnusedMember.Global
    public class RibbonsAddedEvent : PubSubEvent<IList<IRibbonTabItem>>
    {
    }

    /// <summary>
    /// This event, LoadActivityGanttDataEvent and EnableGroupByRibbonItemEvent each carry a single
    /// bool and no other context.
    /// </summary>
    public class ShowBusyIndicatorEvent : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// This event and the next two carry a NavigationItem, so identical payloads mean different
    /// things depending on which event delivers them.
    /// </summary>
    public class LoadActivitiesEvent : PubSubEvent<NavigationItem>
    {
    }

    public class DeleteActivitiesEvent : PubSubEvent<NavigationItem>
    {
    }

    public class LoadOpenNavigationItemToGanttViewEvent : PubSubEvent<NavigationItem>
    {
    }

    public class ChangeOutlookBarGroupEvent : PubSubEvent<string>
    {
    }

    public class LoadActivityGanttDataEvent : PubSubEvent<bool>
    { 
    }

    /// <summary>
    /// The time-scale, unit-type, display-format and date-format events all carry a
    /// string-to-string dictionary. Their keys and values are an unchecked contract between
    /// publisher and subscriber, so renaming a key on one side breaks the other without a compile
    /// error.
    /// </summary>
    public class ActivityTimeScaleTimeUnitTypeEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class ProjectTimeScaleTimeUnitTypeEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveProjectUnitTypeEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveActivityUnitTypeEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class ProjectTimeScaleDisplayFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveProjectUnitDisplayFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class ActivityTimeScaleDisplayFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveActivityUnitDisplayFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class ProjectDateFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveProjectDateFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class ActivityDateFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class SaveActivityDateFormatEvent : PubSubEvent<Dictionary<string, string>>
    {
    }

    public class EnableGroupByRibbonItemEvent : PubSubEvent<bool>
    {
    }
    // ReSharper restore UnusedMember.Global
}
